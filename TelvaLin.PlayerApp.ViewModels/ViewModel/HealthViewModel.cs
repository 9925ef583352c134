/*
 * Keeps the player data service it is given; its async load only raises and lowers the loading
 * flag and does no work between the two.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    /// <summary>
    /// HealthViewModel
    /// </summary>
    public class HealthViewModel : BaseViewModel
    {
        readonly IPlayerDataService dataServicePlayer;

        /// <summary>
        /// HealthViewModel Constructor
        /// </summary>
        public HealthViewModel(IPlayerDataService dataServicePlayer,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
        }

        #region Load Data Methods
        /// <summary>
        /// LoadDataAsync
        /// </summary>
        public override async Task LoadDataAsync()
        {
            // No await lies between these two assignments, so the task is already complete when
            // the method returns.
            IsLoading = true;

            IsLoading = false;
        }
        #endregion
    }
}
