/*
 * Holds the training phase types of one training unit, each listed once, and opens the exercises
 * of a chosen type. LoadData keeps the unit's phase entries and builds the distinct types in
 * first-seen order. GoToTrainingPhaseDetail then picks from those kept entries every one of the
 * chosen type and passes them to the exercises view. A null unit or a null phase list clears the
 * shown types.
 */
using TelvaLin.Coach.Data.Domain.Training;
using TelvaLin.Coach.Data.Enums;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Collections.Generic;
using System.Linq;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class TrainingDetailContentsViewModel : BaseViewModel
    {
        private FastObservableCollection<TrainingPhaseType> trainingPhaseTypes;
        public FastObservableCollection<TrainingPhaseType> TrainingPhaseTypes
        {
            get => trainingPhaseTypes;
            set => Set(() => TrainingPhaseTypes, ref trainingPhaseTypes, value);
        }

        /// <summary>
        /// Entries of the last unit that had phases. A null unit or a null phase list leaves this
        /// unchanged, so GoToTrainingPhaseDetail still picks from the earlier unit.
        /// </summary>
        private List<TrainingUnitTrainingPhaseType> trainingUnitPhaseTypes;

        public TrainingDetailContentsViewModel
        (
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager
        ) : base(
            navigationService,
            subscriptionsManager,
            dataService,
            dialogService,
            languageManager)
        {
            TrainingPhaseTypes = new FastObservableCollection<TrainingPhaseType>();
            trainingUnitPhaseTypes = new List<TrainingUnitTrainingPhaseType>();
        }

        public void LoadData(TrainingUnit trainingUnit)
        {
            if (trainingUnit == null || trainingUnit.TrainingPhaseTypes == null)
            {
                TrainingPhaseTypes.ClearAll();
            }
            else
            {
                trainingUnitPhaseTypes = trainingUnit.TrainingPhaseTypes;
                IList<TrainingPhaseType> types = new List<TrainingPhaseType>();
                foreach (var trainingPhase in trainingUnitPhaseTypes)
                {
                    // Each entry stores its type as an int, which is cast to the enum. Entries
                    // with types X, Y, X give the shown types X and Y.
                    var phaseType = (TrainingPhaseType)trainingPhase.TrainingPhaseType;
                    if (!types.Contains(phaseType))
                    {
                        types.Add(phaseType);
                    }
                }

                TrainingPhaseTypes.Reset(types);
            }
        }

        public void GoToTrainingPhaseDetail(TrainingPhaseType trainingPhaseType)
        {
            // Every entry whose stored int equals the chosen type is matched, in stored order, so
            // a type listed once on screen can open several entries.
            var listPhaseExercises = trainingUnitPhaseTypes.FindAll(tpt => tpt.TrainingPhaseType == (int)trainingPhaseType);
            navigationService.NavigateTo("ContentExercisesView", listPhaseExercises);
        }
    }
}
