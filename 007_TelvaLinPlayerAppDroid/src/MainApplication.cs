using System;
using Android.App;
using Android.Runtime;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid;
using MonkeyCache.FileStore;
using TelvaLin.PlayerApp.Droid.Activities;
using TelvaLin.PlayerApp.ViewModels;

namespace TelvaLin.PlayerApp.Droid
{
    /// <summary>
    /// The app's start: the shared registrations, the player's App.Setup, the cache's application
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
            base.OnCreate();

            ViewModelLocator.Setup();
            var navigationService = DroidSetup.Register(this);
            App.Setup();

            // Constants.APP_ID is a placeholder; the player's cache id is the one its view models use.
            Barrel.ApplicationId = "belderen_player";

            // Page keys whose screens are not in the build yet come with later issues.
            navigationService.Configure("HomeView", typeof(HomeActivity));
            navigationService.Configure("TrainingSessionView", typeof(TrainingSessionActivity));
            navigationService.Configure("AgendaView", typeof(AgendaActivity));
            navigationService.Configure("NutritionalPlanView", typeof(NutritionalPlanActivity));
            navigationService.Configure("MedicalPrescriptionView", typeof(MedicalPrescriptionActivity));
            navigationService.Configure("StatisticsView", typeof(StatisticsActivity));
        }
        #endregion
    }
}
