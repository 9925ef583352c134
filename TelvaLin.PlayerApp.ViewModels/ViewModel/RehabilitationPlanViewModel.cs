/*
 * Loads the player's rehabilitation plans into an observable list, sets whether any exist, and
 * opens the detail view for a chosen plan, which RehabilitationPlanDetailViewModel reads back from
 * the navigation parameter. LoadDataAsync runs the base load first and keeps IsLoading true while
 * the request is pending.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class RehabilitationPlanViewModel : BaseViewModel
    {
        private FastObservableCollection<RehabilitationPlan> rehabilitationPlans;
        private bool hasRehabilitationPlan;

        private readonly IPlayerDataService dataServicePlayer;

        public FastObservableCollection<RehabilitationPlan> RehabilitationPlans { get => rehabilitationPlans; set => Set(() => RehabilitationPlans, ref rehabilitationPlans, value); }
        public bool HasRehabilitationPlan { get => hasRehabilitationPlan; set => Set(() => HasRehabilitationPlan, ref hasRehabilitationPlan, value); }

        public RehabilitationPlanViewModel(IPlayerDataService dataServicePlayer, LanguageManager<PlayerLanguage> languageManagerPlayer, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;

            RehabilitationPlans = new FastObservableCollection<RehabilitationPlan>();
        }

        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();
            IsLoading = true;

            ServiceResponse<RehabilitationPlanResponse> rehabilitationResponse = await dataServicePlayer.GetRehabilitationPlans();
            // The error dialog appears only when the response, its data or its result is missing,
            // or when CheckServiceResponse rejects it.
            if (rehabilitationResponse != null && rehabilitationResponse.Data != null && rehabilitationResponse.Data.Result != null && CheckServiceResponse(rehabilitationResponse.Data))
            {
                // When this flag check fails, the list keeps its previous contents and no dialog
                // is shown.
                if (rehabilitationResponse.WasSuccessful && rehabilitationResponse.Data.Success)
                {
                    // Reset swaps the whole collection content in one update.
                    RehabilitationPlans.Reset(rehabilitationResponse.Data.Result);
                }
            }
            else
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
                RehabilitationPlans.Clear();
            }
            // Computed after either branch, so it matches whatever the list now holds.
            HasRehabilitationPlan = RehabilitationPlans.Count > 0;
            IsLoading = false;
        }

        public void SelectRehabPlan(RehabilitationPlan rehabilitationPlan)
        {
            // The plan is passed as the navigation parameter that the detail view model takes in
            // its LoadData.
            navigationService.NavigateTo("RehabilitationDetailView", rehabilitationPlan);
        }
    }
}
