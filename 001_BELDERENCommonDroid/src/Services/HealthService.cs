using System;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Domain.Health;
using BELDEREN.Common.Core.Interfaces;

namespace BELDEREN.Common.Droid.Services
{
    /// <summary>
    /// The health platform of an app that connects none: connecting is refused and there is no
    /// data to sync. An app with health connections registers its own in its place.
    /// </summary>
    public class HealthService : IHealthService
    {
        public Task<bool> RequestConnectAndPermissions()
        {
            return Task.FromResult(false);
        }

        public Task<UpdateHealth> HealthSync(DateTime startDate, DateTime endDate)
        {
            return Task.FromResult<UpdateHealth>(null);
        }

        public void OpenSettings()
        {
        }
    }
}
