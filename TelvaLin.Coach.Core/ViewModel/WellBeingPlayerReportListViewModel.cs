/*
 * Shows the per-player well-being entries of one team's daily report. LoadData reads the
 * TeamWelBeingDailyRecord passed on navigation, exposes its team and date, keeps its Id and
 * empties the player list. LoadDataAsync must run after it: it fetches the record by that Id
 * through WelBeingGetRecord and fills WellBeingPlayersReport with its Players.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class WellBeingPlayerReportListViewModel : BaseViewModel
    {
        #region Data

        #region Private

        private DateTime date;
        private Team teamSelected;
        private readonly ICoachDataService dataServiceCoach;
        /// <summary>
        /// Id of the team report; set by LoadData and used by LoadDataAsync to fetch its player
        /// entries.
        /// </summary>
        private Guid reportId;

        #endregion

        #region Public

        public DateTime Date
        {
            get => date;
            set => Set(() => Date, ref date, value);
        }

        public Team TeamSelected
        {
            get => teamSelected;
            set => Set(() => TeamSelected, ref teamSelected, value);
        }

        public FastObservableCollection<PlayerWelBeingDailyRecord> WellBeingPlayersReport { get; private set; }

        #endregion

        #endregion

        #region Constructor

        /// <inheritdoc />
        /// <summary>
        ///     Initializes a new instance of the <see cref="WellBeingPlayerReportListViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigationService<see cref="INavigationService" /></param>
        public WellBeingPlayerReportListViewModel(ICoachDataService dataServiceCoach,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService,
            dialogService, languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;
            WellBeingPlayersReport = new FastObservableCollection<PlayerWelBeingDailyRecord>();
        }

        #endregion

        public override void LoadData()
        {
            var report = navigationService.GetAndRemoveParameter<TeamWelBeingDailyRecord>();
            // The Team is built from only the report's TeamId and TeamName.
            TeamSelected = new Team
            {
                Id = report.TeamId, Value = report.TeamName
            };
            Date = report.Date;
            reportId = report.Id;
            // Emptied at once so entries from a previously shown report are not visible while the
            // new one loads.
            WellBeingPlayersReport.Clear();
        }

        public override async Task LoadDataAsync()
        {
            IsLoading = true;

            // Starts empty, so any failure or a null Players list leaves WellBeingPlayersReport
            // empty after the Reset below.
            IList<PlayerWelBeingDailyRecord> tmpPlayersReports = new List<PlayerWelBeingDailyRecord>();
            var recordListResponse = await dataServiceCoach.WelBeingGetRecord(reportId);
            if (recordListResponse?.Data != null && recordListResponse.Data.Result != null &&
                CheckServiceResponse(recordListResponse.Data))
            {
                if (recordListResponse.WasSuccessful && recordListResponse.Data.Success &&
                    recordListResponse.Data.Result.Players != null)
                    tmpPlayersReports = recordListResponse.Data.Result.Players;
            }
            else
            {
                // Only a null response shows the connection error; a response that fails the
                // checks empties the list without a dialog.
                if (recordListResponse == null)
                {
                    dialogService.ShowError(languageManager.Language.Title.Error,
                        languageManager.Language.ErrorMsg.UnableConnectServer);
                }
            }


            // Reached on both branches, so the collection is replaced with either the fetched
            // Players or the empty list.
            WellBeingPlayersReport.Reset(tmpPlayersReports);
            IsLoading = false;
        }
    }
}
