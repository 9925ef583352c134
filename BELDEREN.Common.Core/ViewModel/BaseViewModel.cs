using System.Threading.Tasks;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Xamarin.Essentials;

namespace BELDEREN.Common.Core.ViewModel
{
    /// <summary>
    /// Base of every view model: holds the shared services, the loading flag, the back command and
    /// the data-loading hooks that screens call.
    /// </summary>
    public abstract class BaseViewModel : ViewModelBase
    {
        #region Variables
        protected readonly INavigationService navigationService;
        protected readonly SubscriptionsManager subscriptionsManager;
        protected readonly IDataService dataService;
        protected readonly IDialogService dialogService;
        protected readonly LanguageManager<Language> languageManager;

        private bool isLoading;
        private RelayCommand backCommand;
        #endregion

        #region Properties
        /// <summary>
        /// True while the view model waits for data; screens bind it to their loading view.
        /// </summary>
        public bool IsLoading
        {
            get => isLoading;
            set => Set(() => IsLoading, ref isLoading, value);
        }

        /// <summary>
        /// True when the device has internet access.
        /// </summary>
        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
        #endregion

        #region Constructors
        protected BaseViewModel(INavigationService navigationService,
                                SubscriptionsManager subscriptionsManager,
                                IDataService dataService,
                                IDialogService dialogService,
                                LanguageManager<Language> languageManager)
        {
            this.navigationService = navigationService;
            this.subscriptionsManager = subscriptionsManager;
            this.dataService = dataService;
            this.dialogService = dialogService;
            this.languageManager = languageManager;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Goes back to the previous screen.
        /// </summary>
        public RelayCommand BackCommand => backCommand ?? (backCommand = new RelayCommand(() => navigationService.GoBack()));
        #endregion

        #region Methods
        /// <summary>
        /// Loads the screen's data; screens override it. The base has nothing to load.
        /// </summary>
        public virtual void LoadData()
        {
        }

        /// <summary>
        /// Loads the screen's data asynchronously; screens override it. The base has nothing to
        /// load and returns a completed task.
        /// </summary>
        public virtual Task LoadDataAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// True when the service answered with a response body. Whether the call worked
        /// (WasSuccessful) and what the service reports (Success) are checked by the caller.
        /// </summary>
        protected bool CheckServiceResponse(BaseResponse response)
        {
            return response != null;
        }

        /// <summary>
        /// Tells the user that the server cannot be reached.
        /// </summary>
        protected void ShowConnectivityAndServerErrorMessage()
        {
            dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
        }
        #endregion
    }
}
