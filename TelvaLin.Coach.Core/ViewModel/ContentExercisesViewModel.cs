/*
 * Shows the training phase types of a training unit's contents. The list arrives as a navigation
 * parameter from the page that opened this one.
 */
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using TelvaLin.Coach.Core.Services.Interfaces;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using TelvaLin.Coach.Data.Domain.Training;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class ContentExercisesViewModel : BaseViewModel
    {
        private List<TrainingUnitTrainingPhaseType> trainingUnitPhaseTypes;
        public List<TrainingUnitTrainingPhaseType> TrainingUnitPhaseTypes
        {
            get { return trainingUnitPhaseTypes; }
            set { Set(() => TrainingUnitPhaseTypes, ref trainingUnitPhaseTypes, value); }
        }

        public ContentExercisesViewModel(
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
        }

        public override void LoadData()
        {
            base.LoadData();
            // The result of the call replaces the previous list even when it is null, so a load
            // without a new parameter can leave the view bound to null.
            TrainingUnitPhaseTypes = navigationService.GetAndRemoveParameter<List<TrainingUnitTrainingPhaseType>>();
        }
    }
}
