/*
 * Subclass of SelectRecipientViewModel that App.Setup registers in place of the base type, passing
 * the container's ICoachDataService to the base as its data service.
 */
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.Coach.Core.Services.Interfaces;
using BELDEREN.Common.Core.Data;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class BraraDorSelectRecipientViewModel : SelectRecipientViewModel
    {
        public BraraDorSelectRecipientViewModel(
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            ICoachDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager
            )
            : base(
                  navigationService,
                  subscriptionsManager,
                  dataService,
                  dialogService,
                  languageManager
                  )
        {
        }
    }
}
