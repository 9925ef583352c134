/*
 * Gives one asynchronous method per coach backend endpoint, each building its URL from
 * AppConfiguration.ServiceBaseUrl. Search and update calls serialize a request object to JSON and
 * post it with the session token and language from SettingsManager. Lookups send a GET with ids in
 * the query string. Every call turns a null raw response into an exception and catches its own
 * exceptions, so callers get null instead of an exception on failure and must check for null
 * before reading the ServiceResponse. Two methods make no request and only build download URLs
 * that carry the token.
 */
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using TelvaLin.Coach.Data.Domain.Training;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.RequestModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Linq;
using BELDEREN.Common.Core.Data.Models.ResponseModels.GeneralModels;
using BELDEREN.Common.Core.Data.Enums;
using BELDEREN.Common.Core.Enums;
using TelvaLin.Coach.Core.Extensions;
using TelvaLin.Coach.Core.Services.Interfaces;
using System.Globalization;

namespace TelvaLin.Coach.Core.Services
{
    /// <summary>
    /// Inherits the authenticated GET/POST helpers, DATE_FORMAT and AppConfiguration from
    /// DataService.
    /// </summary>
    public class CoachDataService : DataService, ICoachDataService
    {
        /// <summary>
        /// Only the configuration reaches the base class, and its ServiceBaseUrl prefixes every
        /// endpoint below.
        /// </summary>
        public CoachDataService(AppConfiguration appConfiguration, SubscriptionsManager subscriptionsManager)
            : base(appConfiguration)
        {
        }

        /// <summary>
        /// Posts the paging request as JSON and puts the player id in the query string, formatted
        /// as the default hyphenated Guid text.
        /// </summary>
        public async Task<ServiceResponse<PagedModelResponse<PhysicalPlayerReport>>> FindInternalReport(PagedRequest request, Guid id)
        {
            try
            {
                string body = JsonConvert.SerializeObject(request);
                var internalReportResult = await PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, this.AppConfiguration.ServiceBaseUrl + $"/api/Coach/TrainingEvaluation/FindInternalReports?playerId={id}", body);

                // A missing raw response is thrown as an exception so it takes the same catch path
                // as transport and parsing errors.
                if (internalReportResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<PagedModelResponse<PhysicalPlayerReport>>.ParseResponse(internalReportResult);
            }
            catch (Exception e)
            {
                // Only the message reaches the console and the method returns null, so a null
                // result can't tell a network failure from a parse failure.
                Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Follows the same JSON-post pattern with no query parameters, so paging, sorting and
        /// filters all go in the request body.
        /// </summary>
        public async Task<ServiceResponse<PagedModelResponse<PhysicalPlayer>>> FindPlayers(PagedRequest request)
        {
            try
            {
                string body = JsonConvert.SerializeObject(request);
                var trainingEvaluationPlayerResult = await PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, this.AppConfiguration.ServiceBaseUrl + "/api/Coach/TrainingEvaluation/FindPlayers", body);

                if (trainingEvaluationPlayerResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<PagedModelResponse<PhysicalPlayer>>.ParseResponse(trainingEvaluationPlayerResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Builds the filter list itself and asks for one page of ten units. pageNumber is passed
        /// through unchanged.
        /// </summary>
        public async Task<ServiceResponse<PagedModelResponse<TrainingItem>>> FindTrainingUnits(int pageNumber, List<TeamFilterItem> filtersSelected, DateTime? fromDate = null, DateTime? toDate = null)
        {
            try
            {
                List<FilterModel> filterModels = new List<FilterModel>();

                // The range is half open: fromDate is inclusive (>=) and toDate exclusive (<), so
                // a from of day D and a to of day D+1 select only day D. Both filters use the
                // field name Date, so two Date entries can be sent together. ToString(DATE_FORMAT)
                // without a culture formats with the current culture.
                if (fromDate != null)
                    filterModels.Add(new FilterModel() { Name = "Date", Operator = FilterOperators.GreaterThanOrEqual, Value = fromDate?.ToString(DATE_FORMAT) });

                if (toDate != null)
                    filterModels.Add(new FilterModel() { Name = "Date", Operator = FilterOperators.LessThan, Value = toDate?.ToString(DATE_FORMAT) });

                // An empty selection adds no team filter, so no team restriction is sent. A null
                // list throws here, and the method returns null.
                if (filtersSelected.Count > 0)
                {
                    // Ids are comma-joined for the In operator, so ids A and B give the value
                    // "A,B".
                    var teams = string.Join(",", filtersSelected.Select(x => x.Id));
                    filterModels.Add(new FilterModel() { Name = "TeamId", Operator = FilterOperators.In, Value = teams });
                }

                // The SortOrder string is the enum member's name, here "Descending", applied to
                // TeamName.
                var request = new PagedRequest
                {
                    SortField = "TeamName",
                    SortOrder = SortOrderEnum.Descending.ToString(),
                    PageSize = 10,
                    Filters = filterModels,
                    Page = pageNumber
                };

                string body = JsonConvert.SerializeObject(request);
                var trainingUnitsResult = await PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, this.AppConfiguration.ServiceBaseUrl + "/api/Coach/Training/FindTrainingUnits", body);

                if (trainingUnitsResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<PagedModelResponse<TrainingItem>>.ParseResponse(trainingUnitsResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Fetches one report by id with a plain GET and no body.
        /// </summary>
        public async Task<ServiceResponse<InternalReportResponse>> GetInternalReport(Guid id)
        {
            try
            {
                var internalReportResult = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + $"/api/Coach/TrainingEvaluation/GetInternalReport?id={id}");

                if (internalReportResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<InternalReportResponse>.ParseResponse(internalReportResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Lists the players of one team from the TeamStatus endpoint, with the team id in the
        /// query string.
        /// </summary>
        public async Task<ServiceResponse<ServiceResultOfListOfTeamStatusPlayer>> GetMedicalPlayers(Guid teamId)
        {
            try
            {
                var medicalPlayersResult = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + $"/api/Coach/TeamStatus/GetPlayers?teamId={teamId}");

                if (medicalPlayersResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<ServiceResultOfListOfTeamStatusPlayer>.ParseResponse(medicalPlayersResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Takes no parameters and reads the shared team list from the Common area, not the Coach
        /// one.
        /// </summary>
        public async Task<ServiceResponse<TeamsResponse>> GetTeams()
        {
            try
            {
                var statusResult = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + "/api/Common/GetTeams");

                if (statusResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<TeamsResponse>.ParseResponse(statusResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// Looks up a training control by id. A failed lookup returns null, like every call here.
        /// </summary>
        public async Task<ServiceResponse<TrainingControlResponse>> GetTrainingControl(Guid id)
        {
            try
            {
                var trainingControlResult = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + $"/api/Coach/Training/GetTrainingControl?id={id}");

                if (trainingControlResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<TrainingControlResponse>.ParseResponse(trainingControlResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Loads a single training unit by id from the Training endpoint.
        /// </summary>
        public async Task<ServiceResponse<TrainingUnitResponse>> GetTrainingUnit(Guid id)
        {
            try
            {
                var trainingUnitResult = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + $"/api/Coach/Training/GetTrainingUnit?id={id}");

                if (trainingUnitResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<TrainingUnitResponse>.ParseResponse(trainingUnitResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts the caller's paging request to the TeamStatus FindTeams endpoint and parses a
        /// paged list of teams.
        /// </summary>
        public async Task<ServiceResponse<PagedModelResponse<TeamListItem>>> PostMedicalFindTeams(PagedRequest request)
        {
            try
            {
                string body = JsonConvert.SerializeObject(request);
                var teamsResult = await PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, this.AppConfiguration.ServiceBaseUrl + "/api/Coach/TeamStatus/FindTeams", body);

                if (teamsResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<PagedModelResponse<TeamListItem>>.ParseResponse(teamsResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Sends the whole report as JSON to UpdatePhysicalEvaluation and parses the reply as a
        /// ServiceResultOfInternalReport.
        /// </summary>
        public async Task<ServiceResponse<ServiceResultOfInternalReport>> UpdatePhysicalEducation(InternalReport report)
        {
            try
            {
                string body = JsonConvert.SerializeObject(report);
                var updateReportResult = await PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, this.AppConfiguration.ServiceBaseUrl + "/api/Coach/TrainingEvaluation/UpdatePhysicalEvaluation", body);
                
                if (updateReportResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<ServiceResultOfInternalReport>.ParseResponse(updateReportResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Serializes the entire training unit, so every property the serializer sees goes to the
        /// server, not only the intensities.
        /// </summary>
        public async Task<ServiceResponse<UpdateStatusNotificationResponse>> UpdatePlayerIntensity(TrainingUnit unit)
        {
            try
            {
                string body = JsonConvert.SerializeObject(unit);
                var updateIntensityResult = await PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, this.AppConfiguration.ServiceBaseUrl + "/api/Coach/Training/UpdatePlayerIntensity", body);

                if (updateIntensityResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<UpdateStatusNotificationResponse>.ParseResponse(updateIntensityResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads one well-being record's details by its id.
        /// </summary>
        public async Task<ServiceResponse<ServiceResultOfTeamWelBeingDailyRecord>> WelBeingGetRecord(Guid recordId)
        {
            try
            {
                var recordResult = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + $"/api/Coach/WelBeing/GetRecordDetails?recordId={recordId}");

                if (recordResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<ServiceResultOfTeamWelBeingDailyRecord>.ParseResponse(recordResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the same date and team filters as FindTrainingUnits, with the same half-open date
        /// range and comma-joined team ids. It asks for page 1 with PageSize int.MaxValue so all
        /// matching records come back in one response.
        /// </summary>
        public async Task<ServiceResponse<PagedModelResponse<TeamWelBeingDailyRecord>>> FindWellBeingRecords(List<TeamFilterItem> filtersSelected, DateTime? fromDate = null, DateTime? toDate = null)
        {
            try
            {
                List<FilterModel> filterModels = new List<FilterModel>();

                if (fromDate != null)
                    filterModels.Add(new FilterModel() { Name = "Date", Operator = FilterOperators.GreaterThanOrEqual, Value = fromDate?.ToString(DATE_FORMAT) });

                if (toDate != null)
                    filterModels.Add(new FilterModel() { Name = "Date", Operator = FilterOperators.LessThan, Value = toDate?.ToString(DATE_FORMAT) });

                if (filtersSelected.Count > 0)
                {
                    var teams = string.Join(",", filtersSelected.Select(x => x.Id));
                    filterModels.Add(new FilterModel() { Name = "TeamId", Operator = FilterOperators.In, Value = teams });
                }

                // Unlike FindTrainingUnits, the caller can't choose a page here, because one page
                // is meant to hold every record.
                var request = new PagedRequest
                {
                    Page = 1,
                    SortField = "TeamName",
                    SortOrder = SortOrderEnum.Descending.ToString(),
                    PageSize = int.MaxValue,
                    Filters = filterModels
                };

                string body = JsonConvert.SerializeObject(request);
                var wellBeingTeamsResult = await PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, this.AppConfiguration.ServiceBaseUrl + "/api/Coach/WelBeing/Find", body);

                if (wellBeingTeamsResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<PagedModelResponse<TeamWelBeingDailyRecord>>.ParseResponse(wellBeingTeamsResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Dashboard reads take no parameters and depend only on the session sent by
        /// GetWithTokenAsync.
        /// </summary>
        public async Task<ServiceResponse<NextGameResponse>> GetNextGames()
        {
            try
            {
                var result = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + "/api/Coach/Dashboard/GetNextGames");

                if (result == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<NextGameResponse>.ParseResponse(result);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        public async Task<ServiceResponse<TrainingSessionResponse>> GetTrainingSessions()
        {
            try
            {
                var result = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + "/api/Coach/Dashboard/GetTrainingSessions");

                if (result == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<TrainingSessionResponse>.ParseResponse(result);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// teamId.ToString() gives the same hyphenated Guid text as the implicit conversion used by
        /// the other methods.
        /// </summary>
        public async Task<ServiceResponse<TeamStatusResponse>> GetTeamStatus(Guid teamId)
        {
            try
            {
                var result = await GetWithTokenAsync(this.AppConfiguration.ServiceBaseUrl + $"/api/Coach/Dashboard/GetTeamStatus?teamId={teamId.ToString()}");

                if (result == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<TeamStatusResponse>.ParseResponse(result);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Makes no request and only builds a URL. The current SettingsManager.Token goes in as
        /// access_token, so the link holds the token in effect when it is built. Both values are
        /// put in without URL escaping.
        /// </summary>
        public string GetTrainingSchemeFromToken(string token)
        {
            return $"{this.AppConfiguration.ServiceBaseUrl}/api/Coach/Training/GetScheme?fileToken={token}&access_token={SettingsManager.Token}";
        }

        /// <summary>
        /// Both dates use DATE_FORMAT with the invariant culture, so the query text doesn't change
        /// with the device locale.
        /// </summary>
        public async Task<ServiceResponse<CalendarEventsResponse>> GetCalendarEvents(DateTime startDate, DateTime endDate)
        {
            try
            {
                var uri = $"{this.AppConfiguration.ServiceBaseUrl}/api/Coach/Calendar/GetEvents?startDate={startDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture)}&endDate={endDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture)}";
                // Serializing an empty string array gives the JSON text [], which goes to the
                // GetWithTokenAsync overload that takes a body.
                var body = JsonConvert.SerializeObject(new string[] {  });
                var statusResult = await GetWithTokenAsync(uri, body);

                if (statusResult == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<CalendarEventsResponse>.ParseResponse(statusResult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }
        /// <summary>
        /// Builds a file download URL the same way as GetTrainingSchemeFromToken, with the file
        /// token and the current access token and no escaping, and makes no request.
        /// </summary>
        public string GetFileFromToken(string token)
        {
            return $"{this.AppConfiguration.ServiceBaseUrl}/api/Files/Get?fileToken={token}&access_token={SettingsManager.Token}";
        }
    }
}
