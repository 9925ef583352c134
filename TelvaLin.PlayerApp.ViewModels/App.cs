/*
 * Setup wires the app into the SimpleIoc default container, so it has to run before any of these
 * types is resolved. It adds the page view models to the locator. It then swaps four shared view
 * models for app subclasses, so a request for the base type yields the subclass. Last, it
 * registers factories for the player language manager and the app configuration, and maps the
 * player data service interface to its implementation.
 */
using TelvaLin.PlayerApp.Core;
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.PlayerApp.ViewModels
{
    public static class App
    {
        public static void Setup()
        {
            ViewModelLocator.Set<HomeViewModel>();
            ViewModelLocator.Set<NutritionalPlanViewModel>();
            ViewModelLocator.Set<WellBeingViewModel>();
            ViewModelLocator.Set<StatisticsViewModel>();
            ViewModelLocator.Set<RehabilitationPlanViewModel>();
            ViewModelLocator.Set<TrainingSessionViewModel>();
            ViewModelLocator.Set<MedicalPrescriptionViewModel>();
            ViewModelLocator.Set<AgendaViewModel>();
            ViewModelLocator.Set<RehabilitationPlanDetailViewModel>();
            ViewModelLocator.Set<ExerciseFeedbackViewModel>();
            ViewModelLocator.Set<TrainingViewModel>();
            ViewModelLocator.Set<TrainingDetailViewModel>();
            ViewModelLocator.Set<TrainingDetailContentsViewModel>();
            ViewModelLocator.Set<ContentExercisesViewModel>();
            ViewModelLocator.Set<QuestionnairesViewModel>();
            ViewModelLocator.Set<QuestionnaireDetailViewModel>();
            ViewModelLocator.Set<HealthViewModel>();
            ViewModelLocator.Set<HealthConnectStepOneViewModel>();
            ViewModelLocator.Set<HealthConnectStepTwoViewModel>();
            ViewModelLocator.Set<ManageConnectionsViewModel>();
            ViewModelLocator.Set<ConnectedToAppViewModel>();

            // replace the common view models with the app specific ones
            SimpleIoc.Default.Unregister<LoginViewModel>();
            // Unregister clears any earlier mapping of the base type first, so the subclass
            // mapping replaces it and does not sit next to it; each pair below follows the same
            // order.
            SimpleIoc.Default.Register<LoginViewModel, BraraDorLoginViewModel>();
            SimpleIoc.Default.Unregister<ProfileViewModel>();
            SimpleIoc.Default.Register<ProfileViewModel, BraraDorProfileViewModel>();
            SimpleIoc.Default.Unregister<CommunicationCenterViewModel>();
            SimpleIoc.Default.Register<CommunicationCenterViewModel, BraraDorCommunicationCenterViewModel>();
            SimpleIoc.Default.Unregister<SelectRecipientViewModel>();
            SimpleIoc.Default.Register<SelectRecipientViewModel, BraraDorSelectRecipientViewModel>();

            // The resource name is built when the factory is invoked, not when Setup runs, so it
            // uses the two-letter language current at that moment; for example "en" gives the name
            // ending in "Languages.en.json".
            SimpleIoc.Default.Register<LanguageManager<PlayerLanguage>>(() => new LanguageManager<PlayerLanguage>("TelvaLin.PlayerApp.Data.Resources.Languages." + SettingsManager.LanguageTwoLetter + ".json"));

            // The environment variable is read when the configuration is first built; when it is
            // unset, ServiceBaseUrl falls back to the fixed value. HealthKit and fingerprint
            // support are both turned off here.
            SimpleIoc.Default.Register<AppConfiguration>(() => new AppConfiguration
            {
                OrchestratorUrl = "https://orchestrator.example",
                ServiceBaseUrl = System.Environment.GetEnvironmentVariable("TELVALIN_SERVICE_URL") ?? "https://app.example",
                HasSubscriptions = true,
                AccountModifier = Constants.SERVICE_ACCOUNT_MODIFIER,
                TokenType = Constants.TOKEN_TYPE,
                UsesHealthKit = false,
                HasFingerprint = false
            });

            // The app communication center and select-recipient subclasses take IPlayerDataService
            // in their constructors, so they are resolved through this mapping.
            SimpleIoc.Default.Register<IPlayerDataService, PlayerDataService>();
        }
    }
}
