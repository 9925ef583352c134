/*
 * Wraps the player endpoints of the backend REST API: each method builds a URL from
 * AppConfiguration.ServiceBaseUrl, sends an authorized GET or POST through the inherited
 * GetWithTokenAsync or PostWithTokenAsync helpers, and hands the reply to
 * ServiceResponse<T>.ParseResponse. Date parameters go into the query string, and POST bodies are
 * JSON produced by Newtonsoft.Json. Every async method shares one failure path: a null reply is
 * turned into an exception, and any exception is logged to the console and reported to the caller
 * as a null result. Two synchronous methods only compose download URLs that carry the stored
 * access token.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Data.Domain.Health;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.Core
{
    /// <summary>
    /// Declares no fields of its own; the configuration, DATE_FORMAT and the token-bearing HTTP
    /// helpers are all inherited from DataService.
    /// </summary>
    public class PlayerDataService : DataService, IPlayerDataService
    {
        /// <summary>
        /// Only forwards the configuration to DataService; this class adds no setup of its own.
        /// </summary>
        public PlayerDataService(AppConfiguration appConfiguration) : base(appConfiguration)
        {
        }

        /// <summary>
        /// Fetches nutrition daily plans for the date range. The same pattern repeats in every
        /// async method below: any exception, whether from the request, the null check or parsing,
        /// is caught, its message is printed, and null is returned. Callers must therefore treat
        /// null as failure and cannot tell the causes apart.
        /// </summary>
        public async Task<ServiceResponse<NutritionalPlansResponse>> GetDailyPlansAsync(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Both dates use the inherited DATE_FORMAT under the invariant culture, so the
                // query string is the same whatever the device's locale.
                var url = string.Format(AppConfiguration.ServiceBaseUrl + "/api/Player/Nutrition/GetDailyPlans?startDate={0}&endDate={1}",
                    startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                    endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                var plansResponse = await GetWithTokenAsync(url);
                // A null reply is turned into an exception only so that it leaves through the same
                // catch block as every other failure and ends as a null result.
                if (plansResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                // ParseResponse is awaited inside the try, so a parsing failure is also caught and
                // becomes null.
                return await ServiceResponse<NutritionalPlansResponse>.ParseResponse(plansResponse);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches well-being records for the range; date formatting and failure handling match
        /// GetDailyPlansAsync.
        /// </summary>
        public async Task<ServiceResponse<PlayerWellBeingRecordsResponse>> GetPlayerWellBeingRecordsAsync(DateTime startDate, DateTime endDate)
        {
            try
            {
                var url = string.Format(AppConfiguration.ServiceBaseUrl + "/api/Player/WelBeing/GetRecords?startDate={0}&endDate={1}",
                    startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                    endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                var recordsResponse = await GetWithTokenAsync(url);
                if (recordsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<PlayerWellBeingRecordsResponse>.ParseResponse(recordsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts the record as JSON and passes the target day separately in the query string, so
        /// the date travels in the URL and the record travels in the body.
        /// </summary>
        public async Task<ServiceResponse<PlayerWellBeingRecordResponse>> CreateOrUpdateRecord(Data.Domain.PlayerWellBeingRecord record, DateTime date)
        {
            try
            {
                // No settings object or converter is passed, so Newtonsoft's default serialization
                // of the record is sent.
                var body = Newtonsoft.Json.JsonConvert.SerializeObject(record);

                var wellBeingRecordResponse = await PostWithTokenAsync(AppConfiguration.ServiceBaseUrl +
                    $"/api/Player/WelBeing/CreateOrUpdate?date={date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture)}", body);
                if (wellBeingRecordResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<PlayerWellBeingRecordResponse>.ParseResponse(wellBeingRecordResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Takes no arguments; apart from the configured base address, the URL is fixed.
        /// </summary>
        public async Task<ServiceResponse<TrainingStatisticsResponse>> GetTrainingStatistics()
        {
            try
            {
                var url = AppConfiguration.ServiceBaseUrl + "/api/Player/Statistics/Training/Get?seasonId=";

                var trainingStatisticsResponse = await GetWithTokenAsync(url);
                if (trainingStatisticsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<TrainingStatisticsResponse>.ParseResponse(trainingStatisticsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Same shape as GetTrainingStatistics, pointed at the game statistics endpoint.
        /// </summary>
        public async Task<ServiceResponse<GamesStatisticsResponse>> GetGamesStatistics()
        {
            try
            {
                var urlStatistics = AppConfiguration.ServiceBaseUrl + "/api/Player/Statistics/Game/Get?seasonId=";

                var gameStatisticsResponse = await GetWithTokenAsync(urlStatistics);
                if (gameStatisticsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<GamesStatisticsResponse>.ParseResponse(gameStatisticsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches all recovery and maintenance plans in a single call, without any date filter.
        /// </summary>
        public async Task<ServiceResponse<RehabilitationPlanResponse>> GetRehabilitationPlans()
        {
            try
            {
                var url = AppConfiguration.ServiceBaseUrl + "/api/Player/Recovery/GetAllRecoveryAndMaintenancePlans";

                var plansResponse = await GetWithTokenAsync(url);
                if (plansResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<RehabilitationPlanResponse>.ParseResponse(plansResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads from the GetMissing training endpoint; no filter is sent, only the authorization
        /// added by the token helper.
        /// </summary>
        public async Task<ServiceResponse<TrainingSessionResponse>> GetTrainingSessionMissing()
        {
            try
            {
                var url = AppConfiguration.ServiceBaseUrl + "/api/Player/Training/GetMissing";

                var missingResponse = await GetWithTokenAsync(url);
                if (missingResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<TrainingSessionResponse>.ParseResponse(missingResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reports a session's intensity to the server and parses the update response.
        /// </summary>
        public async Task<ServiceResponse<UpdateTrainingSessionIntensityResponse>> UpdateTrainingSession(Data.Domain.TrainingSession session)
        {
            try
            {
                // The anonymous object limits the body to three properties, which Newtonsoft names
                // after the members: Id, Intensity and IsGame. Any other data on the session is
                // not sent.
                var trainingSessionDto = new { session.Id, session.Intensity, session.IsGame };

                var body = Newtonsoft.Json.JsonConvert.SerializeObject(trainingSessionDto);

                // Posted with the token helper like the other writes; the path has no query
                // parameters.
                var sessionResponse = await PostWithTokenAsync(AppConfiguration.ServiceBaseUrl +
                    "/api/Player/Training/UpdateIntensity", body);
                if (sessionResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<UpdateTrainingSessionIntensityResponse>.ParseResponse(sessionResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads calendar events for the range; this is the only URL in the class that also carries
        /// api-version=2.0.
        /// </summary>
        public async Task<ServiceResponse<CalendarEventsResponse>> GetCalendarEvents(DateTime startDate, DateTime endDate)
        {
            try
            {
                var url = string.Format(AppConfiguration.ServiceBaseUrl +
                                  "/api/Player/Calendar/GetEvents?api-version=2.0&startDate={0}&endDate={1}",
                                  startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                                  endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                // An empty list serializes to the JSON text [] and is passed to the two-argument
                // GetWithTokenAsync overload together with the URL.
                var body = Newtonsoft.Json.JsonConvert.SerializeObject(new List<string>());
                var eventsResponse = await GetWithTokenAsync(url, body);
                if (eventsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<CalendarEventsResponse>.ParseResponse(eventsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }



        /// <summary>
        /// Fetches prescriptions whose dates fall in the range, using the same date formatting as
        /// the other range queries.
        /// </summary>
        public async Task<ServiceResponse<ServiceResultOfListOfPrescription>> GetPrescriptionsAsync(DateTime startDate, DateTime endDate)
        {
            try
            {
                var url = string.Format(AppConfiguration.ServiceBaseUrl + "/api/Player/Prescription/GetByDates?startDate={0}&endDate={1}",
                    startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                    endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                var prescriptionsResponse = await GetWithTokenAsync(url);
                if (prescriptionsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<ServiceResultOfListOfPrescription>.ParseResponse(prescriptionsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads feedback records for one exercise within the date range.
        /// </summary>
        public async Task<ServiceResponse<ExerciseFeedbackRecordsResponse>> GetExerciseFeedbackRecordsAsync(Guid exerciseID, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Guid.ToString() with no format gives the default hyphenated 36-character form,
                // placed in the query string first.
                var url = string.Format(AppConfiguration.ServiceBaseUrl + "/api/Player/Recovery/GetFeedbacks?exerciseId={0}&startDate={1}&endDate={2}",
                    exerciseID.ToString(),
                    startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                    endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                var recordsResponse = await GetWithTokenAsync(url);
                if (recordsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<ExerciseFeedbackRecordsResponse>.ParseResponse(recordsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts the whole feedback record; unlike CreateOrUpdateRecord, no date is added to the
        /// URL.
        /// </summary>
        public async Task<ServiceResponse<ExerciseFeedbackRecordResponse>> CreateOrUpdateExerciseFeedbackRecordAsync(Data.Domain.ExerciseFeedbackRecord record)
        {
            try
            {
                var body = Newtonsoft.Json.JsonConvert.SerializeObject(record);

                // The target path is fixed, so creating and updating both go to the same endpoint.
                var feedbackRecordResponse = await PostWithTokenAsync(AppConfiguration.ServiceBaseUrl +
                   "/api/Player/Recovery/CreateOrUpdate", body);
                if (feedbackRecordResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<ExerciseFeedbackRecordResponse>.ParseResponse(feedbackRecordResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches the dashboard's intensity statistics; no parameters are sent.
        /// </summary>
        public async Task<ServiceResponse<DashboardIntensityResponse>> GetDashboardIntensityStatistics()
        {
            try
            {
                var url = AppConfiguration.ServiceBaseUrl + "/api/Player/Dashboard/GetIntensityStatistics";

                var intensityStatisticsResponse = await GetWithTokenAsync(url);
                if (intensityStatisticsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<DashboardIntensityResponse>.ParseResponse(intensityStatisticsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Counterpart of GetDashboardIntensityStatistics for well-being figures, with the same
        /// failure handling.
        /// </summary>
        public async Task<ServiceResponse<DashboardWellbeingResponse>> GetDashboardWellbeingStatistics()
        {
            try
            {
                var url = AppConfiguration.ServiceBaseUrl + "/api/Player/Dashboard/GetWellbeingStatistics";

                var wellbeingStatisticsResponse = await GetWithTokenAsync(url);
                if (wellbeingStatisticsResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<DashboardWellbeingResponse>.ParseResponse(wellbeingStatisticsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches the training units shared with the player within the date range.
        /// </summary>
        public async Task<ServiceResponse<TrainingItemResponse>> GetSharedTrainingUnits(DateTime startDate, DateTime endDate)
        {
            try
            {
                // The $ prefix turns the doubled braces into literal {0} and {1}, which
                // string.Format then fills. For example, {{0}} becomes {0} and then the formatted
                // start date.
                var url = string.Format(AppConfiguration.ServiceBaseUrl + 
                    $"/api/Player/Training/GetSharedTrainingUnits?startDate={{0}}&endDate={{1}}",
                    startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                    endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                var trainingUnitResult = await GetWithTokenAsync(url);
                if (trainingUnitResult == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<TrainingItemResponse>.ParseResponse(trainingUnitResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches one training unit by id; the Guid is interpolated into the query string in its
        /// default form.
        /// </summary>
        public async Task<ServiceResponse<TrainingUnitResponse>> GetTrainingUnit(Guid id)
        {
            try
            {
                var trainingUnitResult = await GetWithTokenAsync(AppConfiguration.ServiceBaseUrl +
                    $"/api/Player/Training/GetTrainingUnit?id={id.ToString()}");
                if (trainingUnitResult == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<TrainingUnitResponse>.ParseResponse(trainingUnitResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Makes no request: it returns a URL for the scheme file named by token, with
        /// SettingsManager.Token appended as access_token. The token is read at the time of the
        /// call, so a link built earlier keeps the value it was built with.
        /// </summary>
        public string GetTrainingSchemeFromToken(string token)
        {
            return string.Format(AppConfiguration.ServiceBaseUrl + "/api/Player/Training/GetScheme?fileToken={0}&access_token={1}", token, SettingsManager.Token);
        }

        /// <summary>
        /// Fetches questionnaire summaries to be placed on the calendar for the date range.
        /// </summary>
        public async Task<ServiceResponse<FeedbackQuestionnaireSummaryResponse>> GetCalendarFeedbackQuestionnaires(DateTime startDate, DateTime endDate)
        {
            try
            {
                var url = string.Format(AppConfiguration.ServiceBaseUrl + "/api/Player/FeedbackQuestionnaire/GetCalendarFeedbackQuestionnaires?startDate={0}&endDate={1}",
                    startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                    endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                var questionnairesResponse = await GetWithTokenAsync(url);
                if (questionnairesResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<FeedbackQuestionnaireSummaryResponse>.ParseResponse(questionnairesResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches one questionnaire's details for a given day, identified by its id.
        /// </summary>
        public async Task<ServiceResponse<FeedbackQuestionnaireDetailResponse>> GetFeedbackQuestionnaire(Guid id, DateTime date)
        {
            try
            {
                // string.Format renders the Guid in the same default form as the explicit ToString
                // call in GetExerciseFeedbackRecordsAsync.
                var url = string.Format(AppConfiguration.ServiceBaseUrl + 
                    "/api/Player/FeedbackQuestionnaire/GetPlayerFeedbackQuestionnaire?questionnaireId={0}&date={1}",
                    id,
                    date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

                var questionnaireDetailResponse = await GetWithTokenAsync(url);
                if (questionnaireDetailResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<FeedbackQuestionnaireDetailResponse>.ParseResponse(questionnaireDetailResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Saves a completed questionnaire; the URL is fixed and the whole questionnaire is
        /// serialized into the body.
        /// </summary>
        public async Task<ServiceResponse<SaveFeedbackQuestionaireResponse>> SaveFeedbackQuestionnaire(Data.Domain.FeedbackQuestionnaire questionnaire)
        {
            try
            {
                var url = AppConfiguration.ServiceBaseUrl +
                    "/api/Player/FeedbackQuestionnaire/SavePlayerFeedbackQuestionnaire";

                var body = Newtonsoft.Json.JsonConvert.SerializeObject(questionnaire);

                var saveQuestionnaireResponse = await PostWithTokenAsync(url, body);
                if (saveQuestionnaireResponse == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<SaveFeedbackQuestionaireResponse>.ParseResponse(saveQuestionnaireResponse);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches the player's most recent health update; takes no parameters.
        /// </summary>
        public async Task<ServiceResponse<LastUpdateHealthResponse>> GetLastUpdateHealthAsync()
        {
            try
            {
                var url = AppConfiguration.ServiceBaseUrl +
                    "/api/Player/WelBeing/GetLastUpdatePlayerHealth";

                var healthResult = await GetWithTokenAsync(url);
                if (healthResult == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<LastUpdateHealthResponse>.ParseResponse(healthResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts a health update prepared by the caller, serialized as JSON with default settings.
        /// </summary>
        public async Task<ServiceResponse<CreateHealthResponse>> CreateHealthAsync(UpdateHealth updateHealth)
        {
            try
            {
                var body = Newtonsoft.Json.JsonConvert.SerializeObject(updateHealth);

                var healthResult = await PostWithTokenAsync(AppConfiguration.ServiceBaseUrl +
                    $"/api/Player/WelBeing/CreatePlayerHealth", body);
                if (healthResult == null)
                {
                    throw new Exception("The Service response is null");
                }

                return await ServiceResponse<CreateHealthResponse>.ParseResponse(healthResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }


        /// <summary>
        /// Same link-building as GetTrainingSchemeFromToken, aimed at the generic files endpoint
        /// instead of the training scheme endpoint.
        /// </summary>
        public string GetFileFromToken(string token)
        {
            return string.Format(AppConfiguration.ServiceBaseUrl + "/api/Files/Get?fileToken={0}&access_token={1}", token, SettingsManager.Token);
        }
    }
}
