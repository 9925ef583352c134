/*
 * Runs the profile screen as an Android activity driven by ProfileViewModel. OnCreate inflates the
 * layout, binds view-model properties to views, wires click commands and makes the photo circular.
 * OnResume reloads the view model's data each time the activity comes back to the foreground.
 * OnDestroy disposes the command-wired views and detaches every binding. Views are looked up
 * lazily through properties that cache the result of FindViewById.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Widgets;
using System;
using GalaSoft.MvvmLight.Helpers;
using System.Collections.Generic;
using FFImageLoading.Transformations;

namespace BELDEREN.Common.Droid.Activities
{
    [Activity(
          Theme = "@style/common.theme.base.nobarviews",
          ScreenOrientation = ScreenOrientation.Portrait
      )]
    public class ProfileActivity : BaseActivity, IDataContext<ProfileViewModel>
    {
        /// <summary>
        /// Holds the bindings made in SetBindings so OnDestroy can detach them; the field also
        /// keeps them referenced for the activity's lifetime.
        /// </summary>
        private List<Binding> bindings;
        private BindableImageView userProfilePhoto;
        private ImageView logoutOption;
        private TextView salutationMessage;
        private LinearLayout changePasswordOption;
        private LinearLayout fingerprintConfigOption;
        private LinearLayout connectionsOptionsView;
        private LinearLayout connectionsOption;
        private LinearLayout documentsOptionsView;
        private LinearLayout multimediaOption;
        private Button closeButton;
        private TextView versionLabel;
        private TextView fingerprintLabel;
        /// <summary>
        /// Not cached here: each access asks the locator.
        /// </summary>
        public ProfileViewModel ViewModel => ViewModelLocator.Get<ProfileViewModel>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Must come before SetBindings and SetCommands, because the view properties they use
            // call FindViewById, which finds nothing until the layout is set.
            SetContentView(Resource.Layout.activity_profile);

            SetBindings();
            SetCommands();
            UserProfilePhoto.Transformation = new CircleTransformation();
        }

        /// <summary>
        /// An override can't return Task, so it is async void; Android regains control at the await
        /// while the load finishes.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            await ViewModel.LoadDataAsync();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Base teardown runs first, then the six views given commands in SetCommands are
            // disposed.
            LogoutOption.Dispose();
            ChangePasswordOption.Dispose();
            FingerprintConfigOption.Dispose();
            ConnectionsOption.Dispose();
            MultimediaOption.Dispose();
            CloseButton.Dispose();

            // Detaching stops view-model changes from reaching views that are being torn down.
            foreach (var b in bindings)
            {
                b.Detach();
            }

            bindings.Clear();
        }

        private void SetBindings()
        {
            // The first four bindings turn booleans into Visibility through ShowIfTrue; the last
            // two are explicitly OneWay, the rest use the default mode.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.FingerprintOptionVisible, () => FingerprintConfigOption.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.ConnectionsOptionsVisibile, () => ConnectionsOptionsView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.DocumentsOptionsVisibile, () => DocumentsOptionsView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.SalutationMessage, () => SalutationMessage.Text),
                this.SetBinding(() => ViewModel.UserProfilePhoto, () => UserProfilePhoto.ImageUrl),
                this.SetBinding(() => ViewModel.AppVersion, () => VersionLabel.Text, BindingMode.OneWay),
                this.SetBinding(() => ViewModel.BiometricLabel, () => FingerprintLabel.Text, BindingMode.OneWay)
            };
        }

        /// <summary>
        /// Hooks each view's click event, named by CLICK_EVENT, to the matching view-model command;
        /// SetContentView must already have run.
        /// </summary>
        private void SetCommands()
        {
            LogoutOption.SetCommand(CLICK_EVENT, ViewModel.LogoutCommand);
            ChangePasswordOption.SetCommand(CLICK_EVENT, ViewModel.ChangePasswordCommand);
            FingerprintConfigOption.SetCommand(CLICK_EVENT, ViewModel.FingerprintConfigCommand);
            ConnectionsOption.SetCommand(CLICK_EVENT, ViewModel.ConnectionsCommand);
            MultimediaOption.SetCommand(CLICK_EVENT, ViewModel.MultimediaCommand);
            CloseButton.SetCommand(CLICK_EVENT, ViewModel.CloseCommand);
        }
        /// <summary>
        /// Lazy lookup: the first access calls FindViewById and caches the view; a null result is
        /// not cached, so the next access searches again.
        /// </summary>
        public BindableImageView UserProfilePhoto => userProfilePhoto ?? (userProfilePhoto = FindViewById<BindableImageView>(Resource.Id.user_profile_photo));

        public ImageView LogoutOption => logoutOption ?? (logoutOption = FindViewById<ImageView>(Resource.Id.logout_option));

        public TextView SalutationMessage => salutationMessage ?? (salutationMessage = FindViewById<TextView>(Resource.Id.salutation_message));

        public LinearLayout ChangePasswordOption => changePasswordOption ?? (changePasswordOption = FindViewById<LinearLayout>(Resource.Id.change_password_option));

        public LinearLayout FingerprintConfigOption => fingerprintConfigOption ?? (fingerprintConfigOption = FindViewById<LinearLayout>(Resource.Id.fingerprint_config_option));

        public LinearLayout ConnectionsOptionsView => connectionsOptionsView ?? (connectionsOptionsView = FindViewById<LinearLayout>(Resource.Id.connections_options_view));

        public LinearLayout ConnectionsOption => connectionsOption ?? (connectionsOption = FindViewById<LinearLayout>(Resource.Id.connections_option));

        public LinearLayout DocumentsOptionsView => documentsOptionsView ?? (documentsOptionsView = FindViewById<LinearLayout>(Resource.Id.documents_options_view));

        public LinearLayout MultimediaOption => multimediaOption ?? (multimediaOption = FindViewById<LinearLayout>(Resource.Id.multimedia_option));

        public Button CloseButton => closeButton ?? (closeButton = FindViewById<Button>(Resource.Id.close_button));
        
        public TextView VersionLabel => versionLabel ?? (versionLabel = FindViewById<TextView>(Resource.Id.version_label));

        public TextView FingerprintLabel => fingerprintLabel ?? (fingerprintLabel = FindViewById<TextView>(Resource.Id.tv_fingerprint));
    }
}
