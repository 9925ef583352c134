/*
 * Holds a rehabilitation plan received through navigation and exposes an action that opens the
 * exercise feedback view for an exercise id.
 */
using TelvaLin.PlayerApp.Data.Domain;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class RehabilitationPlanDetailViewModel : BaseViewModel
    {
        private RehabilitationPlan rehabilitationPlan;
        public RehabilitationPlan RehabilitationPlan { get => rehabilitationPlan; set => Set(() => RehabilitationPlan, ref rehabilitationPlan, value); }
        public Action<Guid> ExerciseAction
        {
            // Each read returns a new delegate, which passes the Guid as the navigation parameter.
            get => new Action<Guid>((g) => navigationService.NavigateTo("ExerciseFeedbackView", g));
        }

        public RehabilitationPlanDetailViewModel(INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {

        }

        public override void LoadData()
        {
            base.LoadData();
            // Replaces the plan on every load with whatever the navigation parameter holds,
            // consuming that parameter.
            RehabilitationPlan = navigationService.GetAndRemoveParameter<RehabilitationPlan>();
        }
    }
}
