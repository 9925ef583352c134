/*
 * Fetches one training unit by id for a detail screen. LoadData reads the id passed through
 * navigation, and LoadDataAsync then uses that id to request the unit and store it in TrainingUnit
 * while IsLoading is set. An error dialog appears only when the response, its data or its result
 * is missing, or when CheckServiceResponse rejects it.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class TrainingDetailViewModel : BaseViewModel
    {
        private Guid trainingId;
        public Guid TrainingId
        {
            get => trainingId;
            set => Set(() => TrainingId, ref trainingId, value);
        }

        private TrainingUnit trainingUnit;
        public TrainingUnit TrainingUnit
        {
            get => trainingUnit;
            set => Set(() => TrainingUnit, ref trainingUnit, value);
        }

        private readonly IPlayerDataService dataServicePlayer;

        public TrainingDetailViewModel(
            IPlayerDataService dataServicePlayer,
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
            this.dataServicePlayer = dataServicePlayer;
        }

        public override void LoadData()
        {
            base.LoadData();

            // The id arrives as a navigation parameter and is read once here. LoadInfoAsync
            // depends on it being set before it runs.
            TrainingId = navigationService.GetAndRemoveParameter<Guid>();
        }

        public override async Task LoadDataAsync()
        {
            // IsLoading covers only the unit request, and the base async load is not called here.
            IsLoading = true;

            await LoadInfoAsync();

            IsLoading = false;
        }

        public async Task LoadInfoAsync()
        {
            // The request uses whatever TrainingId holds at this point.
            var trainingUnitResponse = await dataServicePlayer.GetTrainingUnit(TrainingId);
            if (trainingUnitResponse?.Data != null && trainingUnitResponse.Data.Result != null && CheckServiceResponse(trainingUnitResponse.Data))
            {
                // If either success flag is false, no dialog appears and TrainingUnit keeps its
                // previous value.
                if (trainingUnitResponse.WasSuccessful && trainingUnitResponse.Data.Success)
                {
                    TrainingUnit = trainingUnitResponse.Data.Result;
                }
            }
            else
            {
                // Reached when the response, its data or its result is null, or when
                // CheckServiceResponse returns false.
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }
        }
    }
}
