/*
 * Shows the internal physical reports of one player and opens a chosen report. LoadData reads the
 * PhysicalPlayer passed by navigation and shows its full name. LoadDataAsync uses that player's
 * PlayerId to fetch the first page of reports, sorted by creation date ascending, and replaces
 * ReportList with them. LoadDataAsync therefore depends on LoadData having set
 * TrainingEvaluationPlayerListItem first. A null service response shows a connection error dialog.
 */
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.RequestModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class PlayerReportListViewModel : BaseViewModel
    {
        #region Private Members
        private readonly ICoachDataService dataServiceCoach;
        #endregion

        #region ViewModel's Properties
        private string playerName;
        public string PlayerName
        {
            get => playerName;
            set => Set(() => PlayerName, ref playerName, value);
        }

        private PhysicalPlayer trainingEvaluationPlayerListItem;
        public PhysicalPlayer TrainingEvaluationPlayerListItem
        {
            get => trainingEvaluationPlayerListItem;
            set => Set(() => TrainingEvaluationPlayerListItem, ref trainingEvaluationPlayerListItem, value);
        }

        private FastObservableCollection<PhysicalPlayerReport> reportList;
        public FastObservableCollection<PhysicalPlayerReport> ReportList
        {
            get
            {
                return reportList;
            }
            set
            {
                Set(() => ReportList, ref reportList, value);
            }
        }
        #endregion

        public PlayerReportListViewModel(INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            ICoachDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            // The same service instance is handed to the base class as its IDataService and is
            // kept here for the coach-specific report query.
            dataServiceCoach = dataService;

            ReportList = new FastObservableCollection<PhysicalPlayerReport>();
        }

        #region Methods

        public override void LoadData()
        {
            base.LoadData();

            // The parameter is removed from navigation as it is read, so this player must be kept
            // in this property for later use.
            TrainingEvaluationPlayerListItem = navigationService.GetAndRemoveParameter<PhysicalPlayer>();
            PlayerName = TrainingEvaluationPlayerListItem.FullName;
        }

        public override async Task LoadDataAsync()
        {
            IsLoading = true;

            // The list is emptied before the request, so reports from an earlier load never stay
            // on screen during loading or after a failure.
            ReportList.ClearAll();

            var pagedRequest = new PagedRequest()
            {
                SortField = "CreationDate", // Field used for sorting when result should be sorted as well
                SortOrder = SortOrderEnum.Ascending.ToString(), // Ascending | Descending
                PageSize = 10, // PageSize - 10 results for each page
                Page = 1, // Page - One base for first page
            };

            // Only page one is requested and there is no paging here, so at most one page of
            // reports is listed.
            var internalReportResult = await dataServiceCoach.FindInternalReport(pagedRequest, TrainingEvaluationPlayerListItem.PlayerId);
            if (internalReportResult != null && internalReportResult.Data != null && internalReportResult.Data.Result != null && CheckServiceResponse(internalReportResult.Data))
            {
                if (internalReportResult.WasSuccessful && internalReportResult.Data.Success)
                {
                    var list = new List<PhysicalPlayerReport>();
                    foreach (var entity in internalReportResult.Data.Result.Rows)
                    {
                        list.Add(entity);
                    }

                    // Reset swaps in the whole page at once instead of adding rows one by one.
                    ReportList.Reset(list);
                }
                IsLoading = false;
            }
            else if (internalReportResult == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            IsLoading = false;

        }

        public void GoToInternalReportDetails(PhysicalPlayerReport item)
        {
            IsLoading = true;
            // The chosen report becomes the navigation parameter of the PhysicalDetailView route.
            navigationService.NavigateTo("PhysicalDetailView", item);
            IsLoading = false;
        }
        #endregion
    }
}
