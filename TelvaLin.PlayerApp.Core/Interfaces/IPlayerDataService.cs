/*
 * Declares the player-facing operations against the backend service: date-range reads,
 * create-or-update submissions, statistics, training, feedback questionnaires and health records,
 * plus two methods that only build file links from tokens. Each async method yields a
 * ServiceResponse wrapping a typed response model. The PlayerDataService implementation in this
 * document returns null instead of throwing whenever the request or parsing fails, so callers must
 * check for null before using a result. The interface extends IDataService, so code that depends
 * on it also reaches that interface's members.
 */
using System;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Domain.Health;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;

namespace TelvaLin.PlayerApp.Core.Interfaces
{
    public interface IPlayerDataService : IDataService
    {
        Task<ServiceResponse<NutritionalPlansResponse>> GetDailyPlansAsync(DateTime startDate, DateTime endDate);

        Task<ServiceResponse<PlayerWellBeingRecordsResponse>> GetPlayerWellBeingRecordsAsync(DateTime startDate, DateTime endDate);

        /// <summary>
        /// The record goes in the request body, while the date is sent separately as a query
        /// parameter.
        /// </summary>
        Task<ServiceResponse<PlayerWellBeingRecordResponse>> CreateOrUpdateRecord(Data.Domain.PlayerWellBeingRecord record, DateTime date);

        Task<ServiceResponse<TrainingStatisticsResponse>> GetTrainingStatistics();

        Task<ServiceResponse<GamesStatisticsResponse>> GetGamesStatistics();

        Task<ServiceResponse<RehabilitationPlanResponse>> GetRehabilitationPlans();

        Task<ServiceResponse<TrainingSessionResponse>> GetTrainingSessionMissing();

        /// <summary>
        /// The implementation sends only the session's Id, Intensity and IsGame, not the whole
        /// session object.
        /// </summary>
        Task<ServiceResponse<UpdateTrainingSessionIntensityResponse>> UpdateTrainingSession(Data.Domain.TrainingSession session);

        Task<ServiceResponse<CalendarEventsResponse>> GetCalendarEvents(DateTime startDate, DateTime endDate);
        
        Task<ServiceResponse<ServiceResultOfListOfPrescription>> GetPrescriptionsAsync(DateTime startDate, DateTime endDate);

        /// <summary>
        /// Results are filtered to one exercise as well as to the date range.
        /// </summary>
        Task<ServiceResponse<ExerciseFeedbackRecordsResponse>> GetExerciseFeedbackRecordsAsync(Guid exerciseId, DateTime startDate, DateTime endDate);
        
        Task<ServiceResponse<ExerciseFeedbackRecordResponse>> CreateOrUpdateExerciseFeedbackRecordAsync(Data.Domain.ExerciseFeedbackRecord record);

        Task<ServiceResponse<DashboardIntensityResponse>> GetDashboardIntensityStatistics();

        Task<ServiceResponse<DashboardWellbeingResponse>> GetDashboardWellbeingStatistics();

        Task<ServiceResponse<TrainingItemResponse>> GetSharedTrainingUnits(DateTime startDate, DateTime endDate);

        Task<ServiceResponse<TrainingUnitResponse>> GetTrainingUnit(Guid id);

        /// <summary>
        /// Synchronous because no request is made; the returned URL carries the access token that
        /// was current at the time of the call.
        /// </summary>
        string GetTrainingSchemeFromToken(string token);

        Task<ServiceResponse<FeedbackQuestionnaireSummaryResponse>> GetCalendarFeedbackQuestionnaires(DateTime startDate, DateTime endDate);

        Task<ServiceResponse<FeedbackQuestionnaireDetailResponse>> GetFeedbackQuestionnaire(Guid id, DateTime date);

        Task<ServiceResponse<SaveFeedbackQuestionaireResponse>> SaveFeedbackQuestionnaire(Data.Domain.FeedbackQuestionnaire questionnaire);

        Task<ServiceResponse<LastUpdateHealthResponse>> GetLastUpdateHealthAsync();

        Task<ServiceResponse<CreateHealthResponse>> CreateHealthAsync(UpdateHealth updateHealth);

        /// <summary>
        /// Works like GetTrainingSchemeFromToken but targets the generic files endpoint.
        /// </summary>
        string GetFileFromToken(string token);
    }
}
