// Stand-in for the phone's health platform (Google Fit on Android) behind the apps'
// IHealthService (the shared library registers it): there is no device or Google account here.
// Connecting and the read permissions are granted, a sync returns the readings the phone recorded
// on each day asked for (worked out from the day itself, so a day always reads the same), and
// opening the platform's settings is recorded.
using System;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Domain.Health;
using BELDEREN.Common.Core.Interfaces;

namespace Stubs.Health
{
    /// <summary>
    /// The phone's health platform: connected once the user allows it, with one day of readings
    /// for every day.
    /// </summary>
    public class DeviceHealthService : IHealthService
    {
        #region Constants
        /// <summary>
        /// Length of a step, in metres.
        /// </summary>
        private const double StepLength = 0.76;

        /// <summary>
        /// Active energy of a step, in kilocalories.
        /// </summary>
        private const double StepCalories = 0.04;
        #endregion

        #region Properties
        /// <summary>
        /// True once the user granted the connection and the read permissions.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// How many times the platform's settings were opened.
        /// </summary>
        public int SettingsOpened { get; private set; }
        #endregion

        #region IHealthService
        public Task<bool> RequestConnectAndPermissions()
        {
            IsConnected = true;
            return Task.FromResult(true);
        }

        /// <summary>
        /// One entry per calendar day (UTC) from the start date's day to the end date's day.
        /// </summary>
        public Task<UpdateHealth> HealthSync(DateTime startDate, DateTime endDate)
        {
            var update = new UpdateHealth { StartDate = startDate, EndDate = endDate };
            for (var day = startDate.Date; day <= endDate.Date; day = day.AddDays(1))
            {
                update.Days.Add(Readings(DateTime.SpecifyKind(day, DateTimeKind.Utc)));
            }
            return Task.FromResult(update);
        }

        public void OpenSettings()
        {
            SettingsOpened++;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The day's readings, spread from its day number.
        /// </summary>
        private static DailyHealth Readings(DateTime day)
        {
            var number = (int)(day - DateTime.UnixEpoch).TotalDays;
            var steps = 2000 + number * 7919 % 10000;
            return new DailyHealth
            {
                Date = day,
                Steps = steps,
                Distance = Math.Round(steps * StepLength, 1),
                Calories = Math.Round(steps * StepCalories, 1),
                AverageHeartRate = 55 + number * 37 % 40
            };
        }
        #endregion
    }
}
