/*
 * The class adds no behavior to the shared communication center. Its constructor asks for
 * IPlayerDataService and passes it to the base as the data service. App.Setup maps the base type
 * to this class.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class BraraDorCommunicationCenterViewModel : CommunicationCenterViewModel
    {
        public BraraDorCommunicationCenterViewModel(INavigationService navigationService, SubscriptionsManager subscriptionsManager, IPlayerDataService dataService,
            IDialogService dialogService, LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager,dataService, dialogService, languageManager)
        {

        }

    }
}
