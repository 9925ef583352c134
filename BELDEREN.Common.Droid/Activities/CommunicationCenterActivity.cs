/*
 * Shows the signed-in user's notifications inside BaseActivity's chrome with the app bar visible.
 * OnCreate fills the content frame, binds the view model's IsLoading to the loading view, and
 * attaches the recycler adapter to the view model's Notifications collection. Only then does it
 * start the asynchronous load. OnDestroy detaches the binding. The view model is the single
 * registered instance, so its state outlives the activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.ViewHolders;
using GalaSoft.MvvmLight.Helpers;

namespace BELDEREN.Common.Droid.Activities
{
    /// <summary>
    /// The communication centre: the signed-in user's notifications, newest first; back returns.
    /// </summary>
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CommunicationCenterActivity : BaseActivity, IDataContext<CommunicationCenterViewModel>
    {
        #region Variables
        private List<Binding> bindings;
        private RecyclerView notificationsRecyclerView;
        #endregion

        #region Properties
        /// <summary>
        /// Looked up on every access; SimpleIoc returns the same instance each time, so the binding
        /// and the adapter see one model.
        /// </summary>
        public CommunicationCenterViewModel ViewModel => ViewModelLocator.Get<CommunicationCenterViewModel>();

        public RecyclerView NotificationsRecyclerView => notificationsRecyclerView ?? (notificationsRecyclerView = FindViewById<RecyclerView>(Resource.Id.notifications_recycler_view));
        #endregion

        #region Lifecycle
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Must follow base.OnCreate, which sets the chrome; this override inflates the layout
            // into the content frame.
            SetContentView(Resource.Layout.activity_communication_center);

            SupportActionBar.SetTitle(Resource.String.communication_center_title);
            AppBarLayout.Visibility = ViewStates.Visible;

            SetBindings();
            InitRecycler();

            // Awaited last so the loading binding and the adapter are already attached when
            // IsLoading and Notifications change.
            await ViewModel.LoadDataAsync();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detached so the long-lived view model no longer updates this activity's views.
            foreach (var binding in bindings)
            {
                binding.Detach();
            }

            bindings.Clear();
        }
        #endregion

        #region Methods
        private void SetBindings()
        {
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue)
            };
        }

        private void InitRecycler()
        {
            NotificationsRecyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            // The list follows the view model's collection, so the loaded notifications appear
            // through its change notification.
            NotificationsRecyclerView.SetAdapter(ViewModel.Notifications.GetRecyclerAdapter(BindViewHolder, CreateViewHolder));
        }

        /// <summary>
        /// The list has one view type, so viewType is ignored. Each row inflates
        /// notification_item_view_holder without attaching it to the parent, because the recycler
        /// adds the row itself.
        /// </summary>
        private CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            return new NotificationViewHolder(LayoutInflater.Inflate(Resource.Layout.notification_item_view_holder, parent, false));
        }

        private void BindViewHolder(CachingViewHolder viewHolder, Notification notification, int position)
        {
            (viewHolder as NotificationViewHolder)?.SetHolder(notification);
        }
        #endregion
    }
}
