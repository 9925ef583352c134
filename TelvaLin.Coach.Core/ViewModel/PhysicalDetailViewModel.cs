/*
 * Shows and edits one player's internal physical report. GetInternalReportAsync takes the
 * PhysicalPlayerReport passed by navigation, formats its creation date for display and fetches the
 * full InternalReport by the report's Id. The view edits InternalReport, and UpdateDataCommand
 * sends that object back through UpdatePhysicalEducation. IsLoading is set around both the load
 * and the update. A null service response shows a connection error dialog.
 */
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Globalization;
using System.Threading.Tasks;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class PhysicalDetailViewModel : BaseViewModel
    {
        #region Private Members
        private InternalReport internalReport;
        private readonly ICoachDataService dataServiceCoach;
        #endregion

        #region ViewModel's Properties

        public InternalReport InternalReport
        {
            get => internalReport;
            set => Set(() => InternalReport, ref internalReport, value);
        }

        private string reportDate;
        public string ReportDate
        {
            get => reportDate;
            set => Set(() => ReportDate, ref reportDate, value);
        }

        #endregion

        public PhysicalDetailViewModel(ICoachDataService dataServiceCoach,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager
        ) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;
        }

        public override async Task LoadDataAsync()
        {
            IsLoading = true;
            await GetInternalReportAsync();
            IsLoading = false;
        }

        #region Methods

        public async Task GetInternalReportAsync()
        {
            // The parameter is removed as it is read. A second call therefore finds nothing and
            // leaves ReportDate and InternalReport as they were.
            var item = navigationService.GetAndRemoveParameter<PhysicalPlayerReport>();

            if (item != null)
            {
                // InvariantCulture keeps the slash separators whatever the device culture is, and
                // day and month are always zero-padded to two digits.
                ReportDate = item.CreationDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

                // The full report is fetched by the Id of the list entry passed in, not by a
                // player id.
                var internalReportResponse = await dataServiceCoach.GetInternalReport(item.Id);
                if (internalReportResponse != null && internalReportResponse.Data != null && internalReportResponse.Data.Result != null && CheckServiceResponse(internalReportResponse.Data))
                {
                    if (internalReportResponse.WasSuccessful && internalReportResponse.Data.Success)
                    {
                        // The view binds to this object, so edits made on screen change it
                        // directly and UpdateDataAsync sends them.
                        InternalReport = internalReportResponse.Data.Result;
                    }
                }
                else if (internalReportResponse == null)
                {
                    dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
                }
            }
        }

        public async Task UpdateDataAsync()
        {
            IsLoading = true;

            // Sends the InternalReport object as it stands now, including any edits made through
            // the bound view.
            var internalReportResponse = await dataServiceCoach.UpdatePhysicalEducation(InternalReport);
            // Unlike the load, this check does not require a Result, only Data.
            if (internalReportResponse != null && internalReportResponse.Data != null && CheckServiceResponse(internalReportResponse.Data))
            {
                if (internalReportResponse.WasSuccessful && internalReportResponse.Data.Success) IsLoading = false;
            }
            else if (internalReportResponse == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            IsLoading = false;
        }
        #endregion

        #region Commands

        private RelayCommand updateDataCommand;
        /// <summary>
        /// The command is built on first access and reused afterwards. RelayCommand takes an
        /// Action, so the async lambda runs as async void and the command does not wait for the
        /// update to finish.
        /// </summary>
        public RelayCommand UpdateDataCommand => updateDataCommand ??= new RelayCommand(async () => await UpdateDataAsync());
        #endregion
    }
}
