using System.Linq;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;

namespace BELDEREN.Common.Core.ViewModel
{
    /// <summary>
    /// Shared communication centre (notifications and messages) screen model; each app registers its own subclass.
    /// </summary>
    public class CommunicationCenterViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// The signed-in user's notifications, newest first.
        /// </summary>
        public FastObservableCollection<Notification> Notifications { get; } = new FastObservableCollection<Notification>();
        #endregion

        #region Constructors
        public CommunicationCenterViewModel(INavigationService navigationService,
                                            SubscriptionsManager subscriptionsManager,
                                            IDataService dataService,
                                            IDialogService dialogService,
                                            LanguageManager<Language> languageManager)
            : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the notifications from the server; when it cannot be reached the list is emptied
        /// and the user is told.
        /// </summary>
        public override async Task LoadDataAsync()
        {
            IsLoading = true;

            var response = await dataService.GetNotificationsAsync();
            if (response != null && response.WasSuccessful && CheckServiceResponse(response.Data) && response.Data.Success)
            {
                Notifications.Reset(response.Data.Result?.OrderByDescending(n => n.Date));
            }
            else
            {
                Notifications.ClearAll();
                ShowConnectivityAndServerErrorMessage();
            }

            IsLoading = false;
        }
        #endregion
    }
}
