/*
 * The class adds no behavior to the shared recipient selection. Its constructor asks for
 * IPlayerDataService and passes it to the base as the data service. App.Setup registers it in
 * place of SelectRecipientViewModel, so requests for that base type get this class.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class BraraDorSelectRecipientViewModel : SelectRecipientViewModel
    {
        public BraraDorSelectRecipientViewModel(INavigationService navigationService, SubscriptionsManager subscriptionsManager, IPlayerDataService dataService, IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {

        }
    }
}
