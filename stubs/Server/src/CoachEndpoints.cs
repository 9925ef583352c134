// Stand-in of the apps' backend: the Coach app's endpoints (/api/Coach/...), over the teams the
// signed-in coach has. JSON is made from the Coach app's own classes (TelvaLin.Coach.Data).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Models.RequestModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using TelvaLin.Coach.Data.Domain.Training;

namespace Stubs.Server
{
    public static class CoachEndpoints
    {
        public static void Map(WebApplication app, DataStore store)
        {
            #region Training
            app.MapPost("/api/Coach/Training/FindTrainingUnits", async Task<IResult> (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                var rows = store.TrainingUnits.Where(u => account.TeamIds.Contains(u.TeamId)).Select(store.TrainingItem);
                return Paged(rows, await Api.ReadBodyAsync<PagedRequest>(context));
            });

            app.MapGet("/api/Coach/Training/GetTrainingUnit", (HttpContext context) =>
            {
                var unit = Unit(context, store);
                return unit == null ? Api.Fail<TrainingUnitResponse>(StatusCodes.Status404NotFound) : Api.Ok(new TrainingUnitResponse { Result = unit });
            });

            app.MapPost("/api/Coach/Training/UpdatePlayerIntensity", async Task<IResult> (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                var unit = await Api.ReadBodyAsync<TrainingUnit>(context);
                if (unit == null || !store.TrainingUnits.Any(u => u.Id == unit.Id && account.TeamIds.Contains(u.TeamId)))
                    return Api.Fail<UpdateStatusNotificationResponse>(StatusCodes.Status404NotFound);
                return store.UpdatePlayerIntensity(unit) ? Api.Ok(new UpdateStatusNotificationResponse()) : Api.Fail<UpdateStatusNotificationResponse>();
            });

            #endregion

            #region Training evaluation (physical)
            app.MapPost("/api/Coach/TrainingEvaluation/FindPlayers", async Task<IResult> (HttpContext context) =>
            {
                var rows = store.PlayersOf(Api.AccountOf(context)).Select(store.PhysicalPlayer);
                return Paged(rows, await Api.ReadBodyAsync<PagedRequest>(context));
            });

            app.MapPost("/api/Coach/TrainingEvaluation/FindInternalReports", async Task<IResult> (HttpContext context) =>
            {
                var request = await Api.ReadBodyAsync<PagedRequest>(context);
                if (!Api.TryGuid(context, "playerId", out var playerId) || !store.PlayersOf(Api.AccountOf(context)).Any(p => p.Id == playerId))
                    return Api.Fail<PagedModelResponse<PhysicalPlayerReport>>(StatusCodes.Status404NotFound);
                var rows = store.InternalReports.Where(r => r.Report.PlayerId == playerId).Select(store.PhysicalPlayerReport);
                return Paged(rows, request);
            });

            app.MapGet("/api/Coach/TrainingEvaluation/GetInternalReport", (HttpContext context) =>
            {
                var report = Report(context, store, Api.TryGuid(context, "id", out var id) ? id : Guid.Empty);
                return report == null ? Api.Fail<InternalReportResponse>(StatusCodes.Status404NotFound) : Api.Ok(new InternalReportResponse { Result = report });
            });

            app.MapPost("/api/Coach/TrainingEvaluation/UpdatePhysicalEvaluation", async Task<IResult> (HttpContext context) =>
            {
                var posted = await Api.ReadBodyAsync<InternalReport>(context);
                if (posted == null || Report(context, store, posted.Id) == null)
                    return Api.Fail<ServiceResultOfInternalReport>(StatusCodes.Status404NotFound);
                var report = store.UpdatePhysicalEvaluation(posted);
                return report == null ? Api.Fail<ServiceResultOfInternalReport>() : Api.Ok(new ServiceResultOfInternalReport { Result = report });
            });
            #endregion

            #region Well-being
            app.MapPost("/api/Coach/WelBeing/Find", async Task<IResult> (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                return Paged(store.TeamWellBeing.Where(r => account.TeamIds.Contains(r.TeamId)), await Api.ReadBodyAsync<PagedRequest>(context));
            });

            app.MapGet("/api/Coach/WelBeing/GetRecordDetails", (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                Api.TryGuid(context, "recordId", out var recordId);
                var record = store.TeamWellBeing.FirstOrDefault(r => r.Id == recordId && account.TeamIds.Contains(r.TeamId));
                return record == null
                    ? Api.Fail<ServiceResultOfTeamWelBeingDailyRecord>(StatusCodes.Status404NotFound)
                    : Api.Ok(new ServiceResultOfTeamWelBeingDailyRecord { Result = record });
            });
            #endregion

            #region Team status (medical squad)
            app.MapPost("/api/Coach/TeamStatus/FindTeams", async Task<IResult> (HttpContext context) =>
                Paged(store.TeamsOf(Api.AccountOf(context)).Select(store.TeamListItem), await Api.ReadBodyAsync<PagedRequest>(context)));

            app.MapGet("/api/Coach/TeamStatus/GetPlayers", (HttpContext context) =>
            {
                var players = TeamPlayers(context, store);
                return players == null
                    ? Api.Fail<ServiceResultOfListOfTeamStatusPlayer>(StatusCodes.Status404NotFound)
                    : Api.Ok(new ServiceResultOfListOfTeamStatusPlayer { Result = players.Select(store.TeamStatusPlayer).ToList() });
            });
            #endregion

            #region Dashboard
            app.MapGet("/api/Coach/Dashboard/GetNextGames", (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                var games = store.Games.Select(g => g.Game).Where(g => (account.TeamIds.Contains(g.HomeTeamId) || account.TeamIds.Contains(g.AwayTeamId)) && g.Date >= DateTime.Today);
                return Api.Ok(new NextGameResponse { Result = games.OrderBy(g => g.Date).ToList() });
            });

            app.MapGet("/api/Coach/Dashboard/GetTrainingSessions", (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                var sessions = store.TrainingSessions.Where(s => account.TeamIds.Contains(s.TeamId) && s.Date.Date >= DateTime.Today);
                return Api.Ok(new TrainingSessionResponse { Result = sessions.OrderBy(s => s.Date).ThenBy(s => s.Hour).ToList() });
            });
            #endregion

            app.MapGet("/api/Coach/Calendar/GetEvents", (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                if (!Api.TryRange(context, out var start, out var end))
                    return Api.Fail<CalendarEventsResponse>();
                var events = store.CalendarEvents
                    .Where(e => (e.TeamId == null || account.TeamIds.Contains(e.TeamId.Value)) && e.Event.StartDate.Date <= end && e.Event.EndDate.Date >= start)
                    .Select(e => e.Event).OrderBy(e => e.StartDate);
                return Api.Ok(new CalendarEventsResponse { Result = events.ToList() });
            });
        }

        #region Helpers
        private static IResult Paged<T>(IEnumerable<T> rows, PagedRequest request)
        {
            var page = Api.Page(rows, request);
            return page == null ? Api.Fail<PagedModelResponse<T>>() : Api.Json(page);
        }

        /// <summary>
        /// The unit of the query's id, when it belongs to one of the coach's teams.
        /// </summary>
        private static TrainingUnit Unit(HttpContext context, DataStore store)
        {
            var account = Api.AccountOf(context);
            Api.TryGuid(context, "id", out var id);
            return store.TrainingUnits.FirstOrDefault(u => u.Id == id && account.TeamIds.Contains(u.TeamId));
        }

        private static InternalReport Report(HttpContext context, DataStore store, Guid id)
        {
            var players = store.PlayersOf(Api.AccountOf(context)).Select(p => p.Id).ToList();
            return store.InternalReports.Select(r => r.Report).FirstOrDefault(r => r.Id == id && players.Contains(r.PlayerId));
        }

        /// <summary>
        /// The players of the query's teamId, when it is one of the coach's teams; null otherwise.
        /// </summary>
        private static List<PlayerRecord> TeamPlayers(HttpContext context, DataStore store)
        {
            if (!Api.TryGuid(context, "teamId", out var teamId) || !Api.AccountOf(context).TeamIds.Contains(teamId))
                return null;
            return store.Players.Where(p => p.TeamId == teamId).ToList();
        }
        #endregion
    }
}
