/*
 * Prepares the process when Android creates the application object. The view model locator is set
 * up first, then the shared Android registrations, which hand back the navigation service, then
 * the coach's App.Setup. Next it sets the cache's application id. Last, each page key the
 * navigation uses is mapped to the activity that shows it.
 */
using System;
using Android.App;
using Android.Runtime;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid;
using MonkeyCache.FileStore;
using TelvaLin.Coach.Core;
using TelvaLin.Coach.Data;
using TelvaLin.Coach.Droid.Activities;

namespace TelvaLin.Coach.Droid
{
    /// <summary>
    /// The app's start: the shared registrations, the coach's App.Setup, the cache's application
    /// id and the page keys of the navigation.
    /// </summary>
    [Application]
    public class MainApplication : Application
    {
        #region Constructors
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
        #endregion

        #region Lifecycle
        public override void OnCreate()
        {
            // The platform's own start-up has to run before any of the app's setup.
            base.OnCreate();

            // The locator is set up before the other registrations and before App.Setup, which may
            // resolve through it.
            ViewModelLocator.Setup();
            var navigationService = DroidSetup.Register(this);
            App.Setup();

            // MonkeyCache builds the location of its file store from this id, so it must be set
            // before the Barrel is first used.
            Barrel.ApplicationId = Constants.APP_ID;

            // Each key is the string the navigation asks for, and it maps to exactly one activity
            // type; a key with no entry here has no page to open.
            navigationService.Configure("HomeView", typeof(HomeActivity));
            navigationService.Configure("AgendaView", typeof(AgendaActivity));
            navigationService.Configure("TrainingView", typeof(TrainingActivity));
            navigationService.Configure("PhysicalView", typeof(PhysicalActivity));
            navigationService.Configure("PhysicalReportsView", typeof(PlayerReportListActivity));
            navigationService.Configure("PhysicalDetailView", typeof(PhysicalDetailActivity));
            navigationService.Configure("WellBeingView", typeof(WellBeingActivity));
            navigationService.Configure("WellBeingPlayerReportsView", typeof(WellBeingPlayerReportListActivity));
            navigationService.Configure("MedicalSquadView", typeof(MedicalSquadActivity));
            navigationService.Configure("MedicalSquadDetailView", typeof(MedicalSquadDetailActivity));
            navigationService.Configure("TrainingDetailView", typeof(TrainingDetailActivity));
            navigationService.Configure("ContentExercisesView", typeof(ContentExercisesActivity));
            navigationService.Configure("EffortPerceptionView", typeof(EffortPerceptionActivity));
            navigationService.Configure("LoginView", typeof(BraraDorLoginActivity));
            navigationService.Configure("ProfileView", typeof(BraraDorProfileActivity));
            // The shared library's activity is named in full because only the coach's Activities
            // namespace is imported.
            navigationService.Configure("CommunicationCenterView", typeof(BELDEREN.Common.Droid.Activities.CommunicationCenterActivity));
        }
        #endregion
    }
}
