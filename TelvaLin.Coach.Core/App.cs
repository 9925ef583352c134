/*
 * Registers the app's view models and services in the shared SimpleIoc container at startup. Four
 * shared base view model types are unregistered and then registered again with a BraraDor
 * subclass, so resolving the base type gives the subclass. It also registers factories for a coach
 * language manager and an AppConfiguration, and maps ICoachDataService to CoachDataService. Setup
 * has to run before anything resolves these types from SimpleIoc.Default.
 */
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core.Data;
using TelvaLin.Coach.Core.Services.Interfaces;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.Coach.Core.Services;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data;
using TelvaLin.Coach.Data.Domain;

namespace TelvaLin.Coach.Core
{
    public static class App
    {
        public static void Setup()
        {
            SimpleIoc.Default.Register<HomeViewModel>();
            SimpleIoc.Default.Register<EffortPerceptionViewModel>();
            SimpleIoc.Default.Register<PhysicalViewModel>();
            SimpleIoc.Default.Register<PhysicalDetailViewModel>();
            SimpleIoc.Default.Register<TrainingViewModel>();
            SimpleIoc.Default.Register<TrainingDetailViewModel>();
            SimpleIoc.Default.Register<TrainingDetailPlayerViewModel>();
            SimpleIoc.Default.Register<TrainingDetailContentsViewModel>();
            SimpleIoc.Default.Register<ContentExercisesViewModel>();
            SimpleIoc.Default.Register<WellBeingViewModel>();
            SimpleIoc.Default.Register<WellBeingPlayerReportListViewModel>();
            SimpleIoc.Default.Register<MedicalSquadViewModel>();
            SimpleIoc.Default.Register<MedicalSquadDetailViewModel>();
            SimpleIoc.Default.Register<PlayerReportListViewModel>();
            SimpleIoc.Default.Register<AgendaViewModel>();

            // Unregistering first lets the BraraDor subclass take the place of any earlier
            // registration of the base type, so every later resolution of LoginViewModel gets
            // BraraDorLoginViewModel.
            SimpleIoc.Default.Unregister<LoginViewModel>();
            SimpleIoc.Default.Register<LoginViewModel, BraraDorLoginViewModel>();

            SimpleIoc.Default.Unregister<ProfileViewModel>();
            SimpleIoc.Default.Register<ProfileViewModel, BraraDorProfileViewModel>();

            SimpleIoc.Default.Unregister<CommunicationCenterViewModel>();
            SimpleIoc.Default.Register<CommunicationCenterViewModel, BraraDorCommunicationCenterViewModel>();
            
            SimpleIoc.Default.Unregister<SelectRecipientViewModel>();
            SimpleIoc.Default.Register<SelectRecipientViewModel, BraraDorSelectRecipientViewModel>();
            // The resource name is built inside the factory, so it uses the language in
            // SettingsManager when the manager is first created; a two-letter value such as "en"
            // selects the resource ending in "Languages.en.json".
            SimpleIoc.Default.Register(() => new LanguageManager<CoachLanguage>("TelvaLin.Coach.Data.Resources.Languages." + SettingsManager.LanguageTwoLetter + ".json"));

            // Fingerprint login is turned off and subscriptions are on. The service base URL can
            // be overridden through the TELVALIN_SERVICE_URL environment variable and falls back
            // to the built-in default when it is unset.
            SimpleIoc.Default.Register(
                () => new AppConfiguration
                {
                    HasFingerprint = false,
                    
                    OrchestratorUrl = "https://orch.example",
                    ServiceBaseUrl = System.Environment.GetEnvironmentVariable("TELVALIN_SERVICE_URL") ?? "https://app.example",
                    HasSubscriptions = true,
                    AccountModifier = Constants.SERVICE_ACCOUNT_MODIFIER,
                    TokenType = Constants.TOKEN_TYPE,

                });

            // The BraraDor communication center and recipient view models ask for
            // ICoachDataService in their constructors, and this mapping supplies it.
            SimpleIoc.Default.Register<ICoachDataService, CoachDataService>();
            
        }
    }
}
