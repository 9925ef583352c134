// Stand-in of the apps' backend: the Player app's endpoints (/api/Player/...), over the signed-in
// player's own data. JSON is made from the Player app's own classes (TelvaLin.PlayerApp.Data).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Domain.Health;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;

namespace Stubs.Server
{
    public static class PlayerEndpoints
    {
        public static void Map(WebApplication app, DataStore store)
        {
            #region Training
            app.MapGet("/api/Player/Training/GetMissing", (HttpContext context) =>
                Api.Ok(new TrainingSessionResponse { Result = Data(context).MissingSessions.OrderByDescending(s => s.Date).ToArray() }));

            app.MapPost("/api/Player/Training/UpdateIntensity", async Task<IResult> (HttpContext context) =>
            {
                var session = await Api.ReadBodyAsync<TrainingSession>(context);
                bool updated = session != null && store.UpdateIntensity(Api.AccountOf(context), session.Id, session.Intensity, session.IsGame);
                return updated ? Api.Ok(new UpdateTrainingSessionIntensityResponse { Result = true }) : Api.Fail<UpdateTrainingSessionIntensityResponse>();
            });

            app.MapGet("/api/Player/Training/GetSharedTrainingUnits", (HttpContext context) =>
            {
                if (!Api.TryRange(context, out var start, out var end))
                    return Api.Fail<TrainingItemResponse>();
                var units = store.UnitsSharedWith(Api.AccountOf(context)).Where(u => Api.InRange(u.Date, start, end)).OrderBy(u => u.Date);
                return Api.Ok(new TrainingItemResponse { Result = units.Select(u => Convert<TrainingItem>(store.TrainingItem(u))).ToArray() });
            });

            app.MapGet("/api/Player/Training/GetTrainingUnit", (HttpContext context) =>
            {
                Api.TryGuid(context, "id", out var id);
                var unit = store.UnitsSharedWith(Api.AccountOf(context)).FirstOrDefault(u => u.Id == id);
                return unit == null
                    ? Api.Fail<TrainingUnitResponse>(StatusCodes.Status404NotFound)
                    : Api.Ok(new TrainingUnitResponse { Result = Convert<TrainingUnit>(unit) });
            });
            #endregion

            #region Dashboard and statistics
            app.MapGet("/api/Player/Dashboard/GetIntensityStatistics", (HttpContext context) =>
                Api.Ok(new DashboardIntensityResponse { Result = LastWeek(store).Select(d => store.IntensityStatistic(Api.AccountOf(context), d)).ToList() }));

            app.MapGet("/api/Player/Dashboard/GetWellbeingStatistics", (HttpContext context) =>
                Api.Ok(new DashboardWellbeingResponse { Result = LastWeek(store).Select(d => store.WellbeingStatistic(Api.AccountOf(context), d)).ToList() }));

            app.MapGet("/api/Player/Statistics/Training/Get", (HttpContext context) =>
                Api.Ok(new TrainingStatisticsResponse { Result = Data(context).TrainingStatistics }));

            app.MapGet("/api/Player/Statistics/Game/Get", (HttpContext context) =>
                Api.Ok(new GamesStatisticsResponse { Result = Data(context).GamesStatistics }));
            #endregion

            #region Well-being and health
            app.MapGet("/api/Player/WelBeing/GetRecords", (HttpContext context) =>
            {
                if (!Api.TryRange(context, out var start, out var end))
                    return Api.Fail<PlayerWellBeingRecordsResponse>();
                var records = Data(context).WellBeingRecords.Where(r => Api.InRange(r.Date, start, end)).OrderBy(r => r.Date);
                return Api.Ok(new PlayerWellBeingRecordsResponse { Result = records.ToList() });
            });

            app.MapPost("/api/Player/WelBeing/CreateOrUpdate", async Task<IResult> (HttpContext context) =>
            {
                var record = await Api.ReadBodyAsync<PlayerWellBeingRecord>(context);
                if (record == null || !Api.TryDate(context, "date", out var date))
                    return Api.Fail<PlayerWellBeingRecordResponse>();
                return Api.Ok(new PlayerWellBeingRecordResponse { Result = store.SaveWellBeing(Api.AccountOf(context), date, record) });
            });

            app.MapGet("/api/Player/WelBeing/GetLastUpdatePlayerHealth", (HttpContext context) =>
                Api.Ok(new LastUpdateHealthResponse { Result = Data(context).LastUpdateHealth }));

            app.MapPost("/api/Player/WelBeing/CreatePlayerHealth", async Task<IResult> (HttpContext context) =>
            {
                var update = await Api.ReadBodyAsync<UpdateHealth>(context);
                if (update == null)
                    return Api.Fail<CreateHealthResponse>();
                store.SaveHealth(Api.AccountOf(context), update);
                return Api.Ok(new CreateHealthResponse { Result = true });
            });
            #endregion

            #region Recovery (rehabilitation and maintenance plans)
            app.MapGet("/api/Player/Recovery/GetAllRecoveryAndMaintenancePlans", (HttpContext context) =>
                Api.Ok(new RehabilitationPlanResponse { Result = Data(context).RehabilitationPlans.ToArray() }));

            app.MapGet("/api/Player/Recovery/GetFeedbacks", (HttpContext context) =>
            {
                var data = Data(context);
                if (!Api.TryGuid(context, "exerciseId", out var exerciseId) || !Api.TryRange(context, out var start, out var end))
                    return Api.Fail<ExerciseFeedbackRecordsResponse>();
                if (!data.RehabilitationPlans.Any(p => p.Exercises.Any(e => e.Id == exerciseId)))
                    return Api.Fail<ExerciseFeedbackRecordsResponse>(StatusCodes.Status404NotFound);
                var records = data.ExerciseFeedbacks.TryGetValue(exerciseId, out var list) ? list : Enumerable.Empty<ExerciseFeedbackRecord>();
                return Api.Ok(new ExerciseFeedbackRecordsResponse { Result = records.Where(r => Api.InRange(r.Date, start, end)).OrderBy(r => r.Date).ToList() });
            });

            app.MapPost("/api/Player/Recovery/CreateOrUpdate", async Task<IResult> (HttpContext context) =>
            {
                var record = await Api.ReadBodyAsync<ExerciseFeedbackRecord>(context);
                var saved = record == null ? null : store.SaveExerciseFeedback(Api.AccountOf(context), record);
                return saved == null ? Api.Fail<ExerciseFeedbackRecordResponse>() : Api.Ok(new ExerciseFeedbackRecordResponse { Result = saved });
            });
            #endregion

            #region Agenda, nutrition, prescriptions
            app.MapGet("/api/Player/Calendar/GetEvents", (HttpContext context) =>
            {
                var account = Api.AccountOf(context);
                if (!Api.TryRange(context, out var start, out var end))
                    return Api.Fail<CalendarEventsResponse>();
                var events = store.CalendarEvents
                    .Where(e => (e.TeamId == null || account.TeamIds.Contains(e.TeamId.Value)) && e.Event.StartDate.Date <= end && e.Event.EndDate.Date >= start)
                    .Select(e => e.Event).OrderBy(e => e.StartDate);
                return Api.Ok(new CalendarEventsResponse { Result = events.ToList() });
            });

            app.MapGet("/api/Player/Nutrition/GetDailyPlans", (HttpContext context) =>
            {
                if (!Api.TryRange(context, out var start, out var end))
                    return Api.Fail<NutritionalPlansResponse>();
                return Api.Ok(new NutritionalPlansResponse { Result = Data(context).NutritionalPlans.Where(p => Api.InRange(p.Date, start, end)).OrderBy(p => p.Date).ToList() });
            });

            // A prescription is listed when it runs on any day of the range.
            app.MapGet("/api/Player/Prescription/GetByDates", (HttpContext context) =>
            {
                if (!Api.TryRange(context, out var start, out var end))
                    return Api.Fail<ServiceResultOfListOfPrescription>();
                var prescriptions = Data(context).Prescriptions.Where(p => p.StartDate.Date <= end && p.EndDate.Date >= start).OrderBy(p => p.StartDate);
                return Api.Ok(new ServiceResultOfListOfPrescription { Result = prescriptions.ToList() });
            });
            #endregion

            #region Feedback questionnaires
            app.MapGet("/api/Player/FeedbackQuestionnaire/GetCalendarFeedbackQuestionnaires", (HttpContext context) =>
            {
                if (!Api.TryRange(context, out var start, out var end))
                    return Api.Fail<FeedbackQuestionnaireSummaryResponse>();
                var summaries = Data(context).Questionnaires
                    .Where(q => Api.InRange(q.Questionnaire.StartDateTime, start, end))
                    .OrderBy(q => q.Questionnaire.StartDateTime)
                    .Select(q => new FeedbackQuestionnaireSummary
                    {
                        QuestionnaireId = q.Questionnaire.QuestionnaireId, QuestionnaireName = q.Questionnaire.QuestionnaireName,
                        StartDateTime = q.Questionnaire.StartDateTime, EndDateTime = q.Questionnaire.EndDateTime, IsAnswerd = q.IsAnswered
                    });
                return Api.Ok(new FeedbackQuestionnaireSummaryResponse { Result = summaries.ToList() });
            });

            app.MapGet("/api/Player/FeedbackQuestionnaire/GetPlayerFeedbackQuestionnaire", (HttpContext context) =>
            {
                if (!Api.TryGuid(context, "questionnaireId", out var id) || !Api.TryDate(context, "date", out var date))
                    return Api.Fail<FeedbackQuestionnaireDetailResponse>();
                var record = Data(context).Questionnaires.FirstOrDefault(q => q.Questionnaire.QuestionnaireId == id && q.Questionnaire.StartDateTime.Date == date);
                return record == null
                    ? Api.Fail<FeedbackQuestionnaireDetailResponse>(StatusCodes.Status404NotFound)
                    : Api.Ok(new FeedbackQuestionnaireDetailResponse { Result = record.Questionnaire });
            });

            app.MapPost("/api/Player/FeedbackQuestionnaire/SavePlayerFeedbackQuestionnaire", async Task<IResult> (HttpContext context) =>
            {
                var questionnaire = await Api.ReadBodyAsync<FeedbackQuestionnaire>(context);
                bool saved = questionnaire != null && store.SaveQuestionnaire(Api.AccountOf(context), questionnaire);
                return saved ? Api.Ok(new SaveFeedbackQuestionaireResponse { Result = true }) : Api.Fail<SaveFeedbackQuestionaireResponse>(StatusCodes.Status404NotFound);
            });
            #endregion
        }

        #region Helpers
        private static PlayerData Data(HttpContext context) => Api.AccountOf(context).PlayerData;

        /// <summary>
        /// Today and the six days before it: the dashboard's seven days.
        /// </summary>
        private static IEnumerable<DateTime> LastWeek(DataStore store) => Enumerable.Range(-6, 7).Select(i => store.Today.AddDays(i));

        /// <summary>
        /// The Player app's class of the same record: the Coach's training item and unit and the
        /// Player's have the same members (the Player's unit lists no players).
        /// </summary>
        private static T Convert<T>(object value) => JObject.FromObject(value).ToObject<T>();
        #endregion
    }
}
