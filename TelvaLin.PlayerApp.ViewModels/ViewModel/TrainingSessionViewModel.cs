/*
 * Lists the training sessions the player still has to rate and sends a rating back for a single
 * session. LoadDataAsync clears the list, requests the sessions and fills the list. It then
 * derives HasTrainingSession from the resulting count. SubmitTrainingSessionEvaluation sends a
 * rated session and, on success, puts that instance into the list in place of the entry with the
 * same Id. Any failed check shows the same connection error dialog.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class TrainingSessionViewModel : BaseViewModel
    {
        private FastObservableCollection<TrainingSession> trainingSessionItemsList;
        public FastObservableCollection<TrainingSession> TrainingSessionItemsList
        {
            get => trainingSessionItemsList;
            set => Set(() => TrainingSessionItemsList, ref trainingSessionItemsList, value);
        }

        /// <summary>
        /// Derived from the list count after each load, so it is false whenever the load fails or
        /// returns no sessions.
        /// </summary>
        private bool hasTrainingSession;
        public bool HasTrainingSession
        {
            get => hasTrainingSession;
            set => Set(() => HasTrainingSession, ref hasTrainingSession, value);
        }

        private readonly IPlayerDataService dataServicePlayer;

        public TrainingSessionViewModel(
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

            // Created once here. Loads clear and refill this same instance.
            TrainingSessionItemsList = new FastObservableCollection<TrainingSession>();
        }

        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            IsLoading = true;

            // Cleared before the request so a failed load leaves an empty list instead of stale
            // sessions.
            TrainingSessionItemsList.Clear();

            var trainingSessionResponse = await dataServicePlayer.GetTrainingSessionMissing();
            // The result must be present as well, because it is passed straight to Reset.
            if(trainingSessionResponse?.Data != null && trainingSessionResponse.Data.Result != null && CheckServiceResponse(trainingSessionResponse.Data))
            {
                if (trainingSessionResponse.WasSuccessful && trainingSessionResponse.Data.Success)
                {
                    TrainingSessionItemsList.Reset(trainingSessionResponse.Data.Result);
                }
                else
                {
                    // Shown when the data exists but either success flag is false. The list stays
                    // empty.
                    dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
                }
            }
            else
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            // Computed after every branch, so a failed load gives false.
            HasTrainingSession = TrainingSessionItemsList.Count > 0;

            IsLoading = false;
        }

        public async Task SubmitTrainingSessionEvaluation(TrainingSession trainingSession)
        {
            // A session with an intensity of zero or less is not sent, and the method returns
            // without touching IsLoading.
            if (trainingSession.Intensity <= 0) return;
            
            IsLoading = true;

            var response = await dataServicePlayer.UpdateTrainingSession(trainingSession);
            // Unlike the load, no check is made on the result or through CheckServiceResponse.
            // Only the two success flags decide the outcome.
            if(response?.Data != null)
            {
                if (response.WasSuccessful && response.Data.Success)
                {
                    // Every entry with a matching Id is replaced by the submitted instance. If no
                    // entry matches, the list is unchanged.
                    for (int i = 0; i < trainingSessionItemsList.Count; i++)
                    {
                        if (trainingSessionItemsList[i].Id == trainingSession.Id)
                        {
                            trainingSessionItemsList[i] = trainingSession;
                        }
                    }
                }
                else
                {
                    dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
                }
            }
            else
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            // Reached after the success branch and after both error branches.
            IsLoading = false;
        }
    }
}
