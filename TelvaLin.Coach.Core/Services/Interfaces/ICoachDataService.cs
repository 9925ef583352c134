/*
 * Declares the asynchronous data operations behind the coach features: teams, training units and
 * control, physical and internal reports, well-being records, medical team lists, next games, team
 * status and calendar events. Every async call wraps its payload in ServiceResponse, and list
 * lookups return a PagedModelResponse.
 */
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.RequestModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using TelvaLin.Coach.Data.Domain.Training;

namespace TelvaLin.Coach.Core.Services.Interfaces
{
    /// <summary>
    /// Implementers must also supply every member inherited from IDataService.
    /// </summary>
    public interface ICoachDataService : IDataService
    {
        Task<ServiceResponse<TeamsResponse>> GetTeams();
        /// <summary>
        /// Both dates are nullable, so either end of the range can be left open.
        /// </summary>
        Task<ServiceResponse<PagedModelResponse<TrainingItem>>> FindTrainingUnits(int pageNumber, List<TeamFilterItem> filtersSelected, DateTime? fromDate, DateTime? toDate);
        Task<ServiceResponse<TrainingUnitResponse>> GetTrainingUnit(Guid id);
        /// <summary>
        /// Takes the whole TrainingUnit rather than its id.
        /// </summary>
        Task<ServiceResponse<UpdateStatusNotificationResponse>> UpdatePlayerIntensity(TrainingUnit unit);
        Task<ServiceResponse<TrainingControlResponse>> GetTrainingControl(Guid id);
        Task<ServiceResponse<PagedModelResponse<PhysicalPlayer>>> FindPlayers(PagedRequest request);
        /// <summary>
        /// Combines paging settings with a Guid that narrows the report search.
        /// </summary>
        Task<ServiceResponse<PagedModelResponse<PhysicalPlayerReport>>> FindInternalReport(PagedRequest request, Guid id);
        Task<ServiceResponse<InternalReportResponse>> GetInternalReport(Guid id);
        Task<ServiceResponse<ServiceResultOfInternalReport>> UpdatePhysicalEducation(InternalReport report);
        Task<ServiceResponse<ServiceResultOfTeamWelBeingDailyRecord>> WelBeingGetRecord(Guid recordId);
        /// <summary>
        /// The result is paged, yet no page number or PagedRequest is passed.
        /// </summary>
        Task<ServiceResponse<PagedModelResponse<TeamWelBeingDailyRecord>>> FindWellBeingRecords(List<TeamFilterItem> filtersSelected, DateTime? fromDate, DateTime? toDate);

        Task<ServiceResponse<PagedModelResponse<TeamListItem>>> PostMedicalFindTeams(PagedRequest request);

        Task<ServiceResponse<ServiceResultOfListOfTeamStatusPlayer>> GetMedicalPlayers(Guid teamId);

        Task<ServiceResponse<NextGameResponse>> GetNextGames();

        Task<ServiceResponse<TrainingSessionResponse>> GetTrainingSessions();

        Task<ServiceResponse<TeamStatusResponse>> GetTeamStatus(Guid teamId);

        /// <summary>
        /// Synchronous, unlike the Task-returning calls, and maps a token string to a string.
        /// </summary>
        string GetTrainingSchemeFromToken(string token);

        /// <summary>
        /// Both bounds are required here, unlike the optional range filters above.
        /// </summary>
        Task<ServiceResponse<CalendarEventsResponse>> GetCalendarEvents(DateTime startDate, DateTime endDate);

        string GetFileFromToken(string token);
    }
}
