namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// The device's fingerprint sign-in, provided by the platform.
    /// </summary>
    public interface IFingerprintService
    {
    }
}
