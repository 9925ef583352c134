using BELDEREN.Common.Core.Interfaces;

namespace BELDEREN.Common.Droid.Services
{
    /// <summary>
    /// The device's fingerprint sign-in; the apps use none of it yet (the interface has no members).
    /// </summary>
    public class FingerprintService : IFingerprintService
    {
    }
}
