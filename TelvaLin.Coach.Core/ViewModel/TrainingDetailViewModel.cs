/*
 * Shows the detail of one training unit fetched by id. LoadData takes the Guid supplied through
 * navigation and must run before LoadDataAsync. LoadDataAsync asks the coach data service for that
 * unit, stores it in TrainingUnit and fills Players from its player list. GoToPerceptionView then
 * passes the loaded unit on to the effort perception view.
 */
using System;
using System.Threading.Tasks;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain.Training;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class TrainingDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Id of the unit to show; written by LoadData and read by LoadDataAsync.
        /// </summary>
        private Guid trainingId;

        #region Private

        private readonly ICoachDataService dataServiceCoach;

        private TrainingUnit trainingUnit;

        public TrainingUnit TrainingUnit
        {
            get => trainingUnit;
            set => Set(() => TrainingUnit, ref trainingUnit, value);
        }

        #endregion

        #region Public

        private FastObservableCollection<TrainingUnitPlayer> players;

        public FastObservableCollection<TrainingUnitPlayer> Players
        {
            get => players;
            set => Set(() => Players, ref players, value);
        }

        #endregion

        public TrainingDetailViewModel(ICoachDataService dataServiceCoach, INavigationService navigationService,
            SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService,
            dialogService,
            languageManager)
        {
            //  Initialize list
            Players = new FastObservableCollection<TrainingUnitPlayer>();
            this.dataServiceCoach = dataServiceCoach;
        }
        
        #region Methods

        /// <summary>
        ///     The LoadData
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            // Reads the Guid parameter passed on navigation, after base.LoadData has run.
            trainingId = navigationService.GetAndRemoveParameter<Guid>();
        }

        /// <summary>
        ///     The LoadDataAsync
        /// </summary>
        /// <returns>The <see cref="Task" /></returns>
        public override async Task LoadDataAsync()
        {
            IsLoading = true;
            var trainingUnitResponse = await dataServiceCoach.GetTrainingUnit(trainingId);
            // The connection error is shown when the response, its Data or its Result is null, or
            // when CheckServiceResponse fails. A checked response whose WasSuccessful or Success
            // is false leaves the view unchanged and shows no dialog.
            if (trainingUnitResponse?.Data != null && trainingUnitResponse.Data.Result != null &&
                CheckServiceResponse(trainingUnitResponse.Data))
            {
                if (trainingUnitResponse.WasSuccessful && trainingUnitResponse.Data.Success)
                {
                    TrainingUnit = trainingUnitResponse.Data.Result;
                    // Players is refilled from the same unit, so it matches TrainingUnit after
                    // each successful load.
                    Players.Reset(TrainingUnit.TrainingUnityPlayers);
                }
            }
            else
            {
                dialogService.ShowError(languageManager.Language.Title.Error,
                    languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            IsLoading = false;
        }

        public void GoToPerceptionView()
        {
            // Passes the whole TrainingUnit object as the navigation parameter, not just its id.
            navigationService.NavigateTo("EffortPerceptionView", TrainingUnit, NavigationStackModeEnum.Normal);
        }

        #endregion
    }
}
