/*
 * A recipient-choice screen model that adds nothing to BaseViewModel. Its constructor only
 * forwards the five shared services, so it inherits the loading flag, the back command and the
 * empty data-loading hooks.
 */
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;

namespace BELDEREN.Common.Core.ViewModel
{
    /// <summary>
    /// Shared screen model for choosing a message recipient; each app registers its own subclass.
    /// </summary>
    public class SelectRecipientViewModel : BaseViewModel
    {
        #region Constructors
        /// <summary>
        /// SimpleIoc resolves these five parameters when ViewModelLocator first builds the model.
        /// </summary>
        public SelectRecipientViewModel(INavigationService navigationService,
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
