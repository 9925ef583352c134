using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Managers;
using GalaSoft.MvvmLight.Ioc;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using Xunit;

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// The rules the training calendar rests on, through the coach's data service as the app builds it:
    /// the date window, the team filter and the pages of FindTrainingUnits, and the token check.
    /// </summary>
    public class CoachDataServiceRuleTests
    {
        private static readonly Guid Under17 = new Guid("10000000-0000-0000-0000-000000000002");

        private static ICoachDataService DataService
        {
            get
            {
                _ = CoachApp.SignedIn;
                return SimpleIoc.Default.GetInstance<ICoachDataService>();
            }
        }

        [Fact]
        public async Task TrainingUnitsAreFilteredByDateWindowAndTeamAndPaged()
        {
            var service = DataService;
            var today = DateTime.Today;
            var noTeams = new List<TeamFilterItem>();

            var firstPage = await service.FindTrainingUnits(1, noTeams, today.AddMonths(-2), today.AddMonths(2));
            var secondPage = await service.FindTrainingUnits(2, noTeams, today.AddMonths(-2), today.AddMonths(2));
            var lastWeek = await service.FindTrainingUnits(1, noTeams, today.AddDays(-7), today);
            var under17 = await service.FindTrainingUnits(1, new List<TeamFilterItem> { new TeamFilterItem { Id = Under17 } }, today.AddMonths(-2), today.AddMonths(2));

            Assert.Equal(2, firstPage.Data.Result.TotalPages);
            Assert.Equal(10, firstPage.Data.Result.Rows.Count);
            Assert.NotEmpty(secondPage.Data.Result.Rows);
            Assert.Empty(firstPage.Data.Result.Rows.Select(r => r.Id).Intersect(secondPage.Data.Result.Rows.Select(r => r.Id)));
            Assert.Equal(firstPage.Data.Result.Rows.Select(r => r.TeamName).OrderByDescending(n => n), firstPage.Data.Result.Rows.Select(r => r.TeamName));

            Assert.NotEmpty(lastWeek.Data.Result.Rows);
            Assert.All(lastWeek.Data.Result.Rows, r => Assert.True(r.Date.Date >= today.AddDays(-7) && r.Date.Date < today));

            Assert.InRange(under17.Data.Result.Rows.Count, 1, 9);
            Assert.All(under17.Data.Result.Rows, r => Assert.Equal(Under17, r.TeamId));
        }

        [Fact]
        public async Task CallsWithoutAValidTokenGetNoData()
        {
            var service = DataService;
            var token = SettingsManager.Token;
            try
            {
                SettingsManager.Token = "not-a-token";
                Assert.Null(await service.GetTeams());
                Assert.Null(await service.GetInfoAsync());
            }
            finally
            {
                SettingsManager.Token = token;
            }

            Assert.True((await service.GetTeams()).Data.Success);
        }
    }
}
