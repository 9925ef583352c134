/*
 * Shows the distinct training phase types of one training unit and opens the exercises screen for
 * a chosen type. LoadData keeps the unit's phase entries and reduces them to a list of unique
 * types in first-seen order. GoToTrainingPhaseDetail filters those kept entries, so LoadData must
 * run before it.
 */
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Collections.Generic;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class TrainingDetailContentsViewModel : BaseViewModel
    {
        public FastObservableCollection<TrainingPhaseType> TrainingPhaseTypes { get; private set; }

        /// <summary>
        /// Holds the unit's full phase entries so a later type selection can be filtered from them.
        /// </summary>
        private List<TrainingUnitTrainingPhaseType> trainingUnitPhaseTypes;

        public TrainingDetailContentsViewModel(
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService, 
            IDialogService dialogService, 
            LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) : base(
                navigationService, 
                subscriptionsManager, 
                dataService, 
                dialogService, 
                languageManager
            )
        {
            TrainingPhaseTypes = new FastObservableCollection<TrainingPhaseType>();
            trainingUnitPhaseTypes = new List<TrainingUnitTrainingPhaseType>();
        }

        public void LoadData(TrainingUnit trainingUnit)
        {
            // With no unit or no phase list there is nothing to show, so the visible types are
            // cleared.
            if (trainingUnit == null || trainingUnit.TrainingPhaseTypes == null)
            {
                TrainingPhaseTypes.ClearAll();
                return;
            }

            trainingUnitPhaseTypes = trainingUnit.TrainingPhaseTypes;

            var auxTrainingPhaseTypes = new List<TrainingPhaseType>();
            // Each entry's integer type is cast to the enum and added once. For example, entries
            // typed 2, 1, 2 give the types [2, 1].
            foreach (var tpt in trainingUnitPhaseTypes)
            {
                var trainingPhaseType = (TrainingPhaseType) tpt.TrainingPhaseType;

                if (!auxTrainingPhaseTypes.Contains(trainingPhaseType))
                {
                    auxTrainingPhaseTypes.Add(trainingPhaseType);
                }
            }

            TrainingPhaseTypes.Reset(auxTrainingPhaseTypes);
        }

        public void GoToTrainingPhaseDetail(TrainingPhaseType trainingPhaseType)
        {
            // Collects every stored entry whose integer type matches the chosen enum value, so one
            // tap can pass several entries.
            var phases = trainingUnitPhaseTypes.FindAll(tpt => tpt.TrainingPhaseType == (int) trainingPhaseType);
            
            // The matching entries travel to the exercises view as its navigation parameter.
            navigationService.NavigateTo("ContentExercisesView", phases, NavigationStackModeEnum.New);
        }
    }
}
