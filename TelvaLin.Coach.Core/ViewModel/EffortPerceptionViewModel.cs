/*
 * Shows the players of a training unit passed in as a navigation parameter, for the effort
 * perception view. The player collection is created once and only its contents change.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using TelvaLin.Coach.Core.Services.Interfaces;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data;
using TelvaLin.Coach.Data.Domain.Training;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class EffortPerceptionViewModel : BaseViewModel
    {
        private FastObservableCollection<TrainingUnitPlayer> trainingUnitPlayers;
        public FastObservableCollection<TrainingUnitPlayer> TrainingUnitPlayers
        {
            get { return trainingUnitPlayers; }
            set { Set(() => TrainingUnitPlayers, ref trainingUnitPlayers, value); }
        }

        public EffortPerceptionViewModel(
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager
            )
            : base(
                  navigationService,
                  subscriptionsManager,
                  dataService,
                  dialogService,
                  languageManager
                  )
        {
            // The collection exists from construction, so bindings have an empty list to show
            // before LoadData runs.
            TrainingUnitPlayers = new FastObservableCollection<TrainingUnitPlayer>();
        }


        public override void LoadData()
        {
            var trainingUnit = navigationService.GetAndRemoveParameter<TrainingUnit>();

            // A missing unit or a unit with no player list ends the load early, and the players
            // from any earlier load stay on screen.
            if (trainingUnit == null || trainingUnit.TrainingUnityPlayers == null)
                return;

            // The existing collection is refilled instead of a new one being assigned, so views
            // bound to TrainingUnitPlayers keep the same instance.
            TrainingUnitPlayers.Reset(trainingUnit.TrainingUnityPlayers);

        }

    }
}
