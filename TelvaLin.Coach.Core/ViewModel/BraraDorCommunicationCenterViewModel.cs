/*
 * Subclass of CommunicationCenterViewModel that App.Setup registers in place of the base type. Its
 * constructor asks the container for ICoachDataService and passes it to the base as the data
 * service; it adds no other behaviour.
 */
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using TelvaLin.Coach.Core.Services.Interfaces;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class BraraDorCommunicationCenterViewModel : CommunicationCenterViewModel
    {
        public BraraDorCommunicationCenterViewModel(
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
