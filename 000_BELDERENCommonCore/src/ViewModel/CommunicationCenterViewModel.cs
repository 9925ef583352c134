using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;

namespace BELDEREN.Common.Core.ViewModel
{
    /// <summary>
    /// Shared communication centre (notifications and messages) screen model; each app registers its own subclass.
    /// </summary>
    public class CommunicationCenterViewModel : BaseViewModel
    {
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
    }
}
