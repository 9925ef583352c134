/*
 * The view model shows the training-unit phase types that the previous page passes through the
 * navigation service. It exposes the list for binding and loads nothing from the data service.
 */
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class ContentExercisesViewModel : BaseViewModel
    {
        private List<TrainingUnitTrainingPhaseType> trainingUnitPhaseTypes;

        public List<TrainingUnitTrainingPhaseType> TrainingUnitPhaseTypes { get => trainingUnitPhaseTypes; set => Set(() =>TrainingUnitPhaseTypes, ref trainingUnitPhaseTypes, value); }

        public ContentExercisesViewModel(INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
        }

        public override void LoadData()
        {
            base.LoadData();

            // The list is read after the base load, so this page expects that list as its
            // navigation parameter. Assigning it through the property raises a change
            // notification, which lets the bound view refresh.
            TrainingUnitPhaseTypes = navigationService.GetAndRemoveParameter<List<TrainingUnitTrainingPhaseType>>();
        }
    }
}
