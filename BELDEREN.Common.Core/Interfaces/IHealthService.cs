using System;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Domain.Health;

namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// The device's health platform (Google Fit on Android, HealthKit on iOS).
    /// </summary>
    public interface IHealthService
    {
        /// <summary>
        /// Connects to the health platform and asks for read permissions; true when granted.
        /// </summary>
        Task<bool> RequestConnectAndPermissions();

        /// <summary>
        /// The health data the device recorded between the two dates (UTC).
        /// </summary>
        Task<UpdateHealth> HealthSync(DateTime startDate, DateTime endDate);

        /// <summary>
        /// Opens the health platform's settings.
        /// </summary>
        void OpenSettings();
    }
}
