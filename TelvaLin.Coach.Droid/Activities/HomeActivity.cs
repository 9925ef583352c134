/*
 * Runs the home screen: it shows training sessions, next games, a team filter and player
 * availability, all taken from a HomeViewModel resolved through the view model locator. OnCreate
 * sets the layout, loads data synchronously, reads the title, then builds the bindings and the
 * list adapters; OnStart resets the team selection and reloads data asynchronously. The bindings
 * list is shared state: SetBindings creates it, OnCreateOptionsMenu adds the badge binding to it,
 * and OnDestroy detaches and clears it. Taps on the two menu action views are forwarded to
 * OnOptionsItemSelected, which runs view model navigation commands.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;

using FFImageLoading.Transformations;
using FFImageLoading.Work;

using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Droid.ViewHolders;

using GalaSoft.MvvmLight.Helpers;

using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Decorators;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.Coach.Droid.Activities
{
    /// <summary>
    /// Portrait is forced, so the layout is only laid out in that orientation.
    /// </summary>
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : MenuActivity, IDataContext<HomeViewModel>
    {
        /// <summary>
        /// Every binding made here is kept in this list so OnDestroy can detach it; the list must
        /// exist before OnCreateOptionsMenu runs, because that method appends to it.
        /// </summary>
        private List<Binding> bindings;

        /// <summary>
        /// Kept so action view taps can be routed to OnOptionsItemSelected and their handlers
        /// removed later; both stay null until the options menu is created.
        /// </summary>
        private IMenuItem notificationMenuItem;
        private IMenuItem profileMenuItem;

        // Selected element indexes.
        private int selectedTeamIndex;

        /// <summary>
        /// Fetched from the locator on every access; this class keeps no reference of its own.
        /// </summary>
        public HomeViewModel ViewModel => BELDEREN.Common.Core.ViewModelLocator.Get<HomeViewModel>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Must come before any view property is read, since the lazy getters call FindViewById
            // on this content view.
            SetContentView(Resource.Layout.Home);

            ViewModel.LoadData();
            // Read once here and not bound, so a later change to SalutationMessage does not update
            // the title.
            SupportActionBar.Title = ViewModel.SalutationMessage;

            // Creates the bindings list that OnCreateOptionsMenu and OnDestroy later rely on.
            SetBindings();
            InitRecyclerViews();
        }

        /// <summary>
        /// Resets the selection on every start, so the first team chip is highlighted again after
        /// returning to this screen, then awaits a fresh load.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();
            selectedTeamIndex = 0;
            await ViewModel.LoadDataAsync();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The options menu may never have been created, e.g. when the activity is left at once.
            notificationMenuItem?.ActionView.Click -= NotificationActionView_Click;
            profileMenuItem?.ActionView.Click -= ProfileActionView_Click;

            // Assumes OnCreate ran SetBindings, so the list is not null here.
            foreach(var binding in bindings)
            {
                binding.Detach();
            }

            // Emptied after detaching, so a binding is never detached twice.
            bindings.Clear();
        }

        private void SetBindings()
        {
            // Each collection count drives two views through opposite converters, so either the
            // list or its empty message is visible: a count of 0 shows only the message, a count
            // of 3 shows only the list. The date binding at the end is the only two-way one.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () =>LoadingView.Visibility, BindingMode.Default, false, false)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.TrainingSessionsCollection.Count, () =>NoTrainingSessionsTextView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
                this.SetBinding(() => ViewModel.TrainingSessionsCollection.Count, () =>TrainingSessionsRecyclerView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => ViewModel.NextGamesCollection.Count, () =>NoNextGamesTextView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
                this.SetBinding(() => ViewModel.NextGamesCollection.Count, () =>NextGamesRecyclerView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => ViewModel.ShowPlayersAvailability, () =>PlayerAvailabilityContainerView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.TeamNamesCollection.Count, () =>NoTeamsTextView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
                this.SetBinding(() => ViewModel.TeamNamesCollection.Count, () =>TeamFilterRecyclerView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => ViewModel.TeamStatusesCollection.Count, () =>NoPlayersAvailableTextView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
                this.SetBinding(() => ViewModel.TeamStatusesCollection.Count, () =>PlayersRecyclerView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),

                this.SetBinding(() => ViewModel.TodayDate, () => TrainingDateTextView.Text, BindingMode.TwoWay)
            };
        }

        private void InitRecyclerViews()
        {
            // A single decorator is shared by both lists; the values are a small spacing in pixels
            // and the horizontal orientation.
            var spacingDecorator = new SimpleSpacingRecyclerViewDecorator((int)Resources.GetDimension(Resource.Dimension.common_margin_small), LinearLayoutManager.Horizontal);

            // Each adapter wraps a view model collection and calls the matching create and bind
            // callbacks below for each row.
            TrainingSessionsRecyclerView.SetAdapter(ExtensionsAndroid2.GetRecyclerAdapter(ViewModel.TrainingSessionsCollection, TrainingSessionsBindViewHolder, TrainingSessionsCreateViewHolder));
            TrainingSessionsRecyclerView.AddItemDecoration(spacingDecorator);

            NextGamesRecyclerView.SetAdapter(ExtensionsAndroid2.GetRecyclerAdapter(ViewModel.NextGamesCollection, NextGamesBindViewHolder, NextGamesCreateViewHolder));
            NextGamesRecyclerView.AddItemDecoration(spacingDecorator);

            // The team filter and players lists get no spacing decorator, unlike the two
            // horizontal lists above.
            TeamFilterRecyclerView.SetAdapter(ExtensionsAndroid2.GetRecyclerAdapter(ViewModel.TeamNamesCollection, TeamFilterBindViewHolder, TeamFilterCreateViewHolder));

            PlayersRecyclerView.SetAdapter(ExtensionsAndroid2.GetRecyclerAdapter(ViewModel.TeamStatusesCollection, PlayersAvailabilityBindViewHolder, PlayersAvailabilityCreateViewHolder));
            // Nested scrolling is turned off, so this list does not run its own nested scroll
            // inside the enclosing scrolling layout.
            PlayersRecyclerView.NestedScrollingEnabled = false;
        }

        //Bind trainingsession viewholders
        private void TrainingSessionsBindViewHolder(TrainingSessionViewHolder viewHolder, TrainingSession trainingSession, int index)
        {
            // Edge flags are worked out from the index and the count at bind time: with 4
            // sessions, index 0 is first and index 3 is last; a single session is both.
            var firstDataItem = index == 0;
            var lastDataItem = index == ViewModel.TrainingSessionsCollection.Count - 1;

            // The click callback captures this row's session, so a tap opens the detail view for
            // that session.
            viewHolder.Update(trainingSession, (s, e) =>
            {
                ViewModel.GoToTrainingDetailView(trainingSession);
            }, firstDataItem, lastDataItem);
        }

        private TrainingSessionViewHolder TrainingSessionsCreateViewHolder(ViewGroup viewGroup, int index)
        {
            // Inflated with attachToRoot false, because the RecyclerView attaches the row itself.
            return new TrainingSessionViewHolder(LayoutInflater.From(this).Inflate(Resource.Layout.TrainingSessionLine, viewGroup, false));
        }

        //Bind nextgame viewholders
        private void NextGamesBindViewHolder(NextGameViewHolder viewHolder, NextGame nextGame, int index)
        {
            var firstDataItem = index == 0;
            var lastDataItem = index == ViewModel.NextGamesCollection.Count - 1;

            viewHolder.Update(nextGame, firstDataItem, lastDataItem);
        }

        private NextGameViewHolder NextGamesCreateViewHolder(ViewGroup viewGroup, int index)
        {
            return new NextGameViewHolder(LayoutInflater.From(this).Inflate(Resource.Layout.NextGameLine, viewGroup, false));
        }

        //Bind team filter viewholders
        private void TeamFilterBindViewHolder(TeamFilterViewHolder viewHolder, Team team, int index)
        {
            // A row is drawn as selected when its index matches selectedTeamIndex.
            viewHolder.Update(team, index == selectedTeamIndex, (s,e) =>
            {
                selectedTeamIndex = index;
                // Rebinding every row is needed so the previously selected chip loses its
                // highlight; only then is the view model told which team was picked.
                TeamFilterRecyclerView.GetAdapter().NotifyDataSetChanged();
                ViewModel.OnTeamSelected(team);
            });
        }

        private TeamFilterViewHolder TeamFilterCreateViewHolder(ViewGroup viewGroup, int index)
        {
            return new TeamFilterViewHolder(LayoutInflater.From(this).Inflate(Resource.Layout.TeamFilterLine, viewGroup, false));
        }

        //Bind players availability viewholders
        private void PlayersAvailabilityBindViewHolder(PlayerSectionViewHolder viewHolder, IList<TeamStatus> teamStatus, int index)
        {
            viewHolder.Update(teamStatus);
        }

        private PlayerSectionViewHolder PlayersAvailabilityCreateViewHolder(ViewGroup viewGroup, int index)
        {
            return new PlayerSectionViewHolder(LayoutInflater.From(this).Inflate(Resource.Layout.PlayerAvailabilityRecyclerSectionViewHolder, viewGroup, false));
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Menu items with custom action views do not trigger OnOptionsItemSelected on tap by
            // themselves, so click handlers are attached to the action views below.
            notificationMenuItem = menu.Add(0, Resource.Id.item_notifications, 0, string.Empty);
            notificationMenuItem.SetActionView(Resource.Layout.ActionbarIndicatorNotifications);
            notificationMenuItem.SetShowAsAction(ShowAsAction.Always);
            notificationMenuItem.ActionView.Click += NotificationActionView_Click;
            NotificationBadge = notificationMenuItem.ActionView.FindViewById<ImageView>(Resource.Id.badgeImageView);

            // Appended to the existing list so OnDestroy also detaches this binding; it relies on
            // SetBindings having already run in OnCreate.
            bindings.Add(this.SetBinding(() => ViewModel.HasUserNotifications, () => NotificationBadge.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));

            // Order 1 places the profile item after the notifications item, which has order 0.
            profileMenuItem = menu.Add(0, Resource.Id.item_profile, 1, string.Empty);
            profileMenuItem.SetActionView(Resource.Layout.ActionbarIndicatorProfile);
            profileMenuItem.SetShowAsAction(ShowAsAction.Always);
            profileMenuItem.ActionView.Click += ProfileActionView_Click;
            var userPhotoView = profileMenuItem.ActionView.FindViewById<BindableImageView>(Resource.Id.backgroundImageView);
            userPhotoView.Transformation = new CircleTransformation();
            // The photo URL is read once when the menu is built and is not bound.
            userPhotoView.ImageUrl = ViewModel.UserPhoto;

            return base.OnCreateOptionsMenu(menu);
        }

        private void NotificationActionView_Click(object sender, EventArgs e)
        {
            // Forwards to the shared handler, so a tap on the action view behaves like selecting
            // the menu item.
            OnOptionsItemSelected(notificationMenuItem);
        }

        private void ProfileActionView_Click(object sender, EventArgs e)
        {
            OnOptionsItemSelected(profileMenuItem);
        }

        /// <summary>
        /// Unknown ids fall through to the base class; the base result is returned even when a case
        /// here has handled the item.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.item_notifications:
                    ViewModel.GoToCommunicationCenterCommand().Execute(null);
                    break;
                case Resource.Id.item_profile:
                    ViewModel.GoToProfileViewCommand().Execute(null);
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Null until OnCreateOptionsMenu finds the badge inside the notification action view.
        /// </summary>
        private ImageView NotificationBadge { get; set; }

        /// <summary>
        /// Two-way bound to TodayDate in SetBindings.
        /// </summary>
        public TextView TrainingDateTextView
        {
            get
            {
                // Looked up once and cached; if read before SetContentView the lookup returns null
                // and nothing is cached, so the next read tries again.
                return trainingDateTextView ?? (trainingDateTextView = FindViewById<TextView>(Resource.Id.trainingDateTextView));
            }
        }
        private TextView trainingDateTextView;

        public RecyclerView TrainingSessionsRecyclerView
        {
            get
            {
                return trainingSessionsRecyclerView ?? (trainingSessionsRecyclerView = FindViewById<RecyclerView>(Resource.Id.trainingSessionsRecyclerView));
            }
        }
        private RecyclerView trainingSessionsRecyclerView;

        public TextView NoTrainingSessionsTextView
        {
            get
            {
                return noTrainingSessionsTextView ?? (noTrainingSessionsTextView = FindViewById<TextView>(Resource.Id.noTrainingSessionsTextView));
            }
        }
        private TextView noTrainingSessionsTextView;

        public RecyclerView NextGamesRecyclerView
        {
            get
            {
                return nextGamesRecyclerView ?? (nextGamesRecyclerView = FindViewById<RecyclerView>(Resource.Id.nextGamesRecyclerView));
            }
        }
        private RecyclerView nextGamesRecyclerView;

        public TextView NoNextGamesTextView
        {
            get
            {
                return noNextGamesTextView ?? (noNextGamesTextView = FindViewById<TextView>(Resource.Id.noNextGamesTextView));
            }
        }
        private TextView noNextGamesTextView;

        /// <summary>
        /// Shown or hidden as a whole by ShowPlayersAvailability, apart from the team status count
        /// bindings.
        /// </summary>
        public LinearLayout PlayerAvailabilityContainerView
        {
            get
            {
                return playerAvailabilityContainerView ?? (playerAvailabilityContainerView = FindViewById<LinearLayout>(Resource.Id.playerAvailabilityContainerView));
            }
        }
        private LinearLayout playerAvailabilityContainerView;

        /// <summary>
        /// Its adapter is refreshed in full each time a team chip is tapped.
        /// </summary>
        public RecyclerView TeamFilterRecyclerView
        {
            get
            {
                return teamFilterRecyclerView ?? (teamFilterRecyclerView = FindViewById<RecyclerView>(Resource.Id.teamFilterRecyclerView));
            }
        }
        private RecyclerView teamFilterRecyclerView;

        public TextView NoTeamsTextView
        {
            get
            {
                return noTeamsTextView ?? (noTeamsTextView = FindViewById<TextView>(Resource.Id.noTeamsTextView));
            }
        }
        private TextView noTeamsTextView;

        /// <summary>
        /// Bound to TeamStatusesCollection, one row per section of statuses.
        /// </summary>
        public RecyclerView PlayersRecyclerView
        {
            get
            {
                return playersRecyclerView ?? (playersRecyclerView = FindViewById<RecyclerView>(Resource.Id.playersRecyclerView));
            }
        }
        private RecyclerView playersRecyclerView;

        public TextView NoPlayersAvailableTextView
        {
            get
            {
                return noPlayersAvailableTextView ?? (noPlayersAvailableTextView = FindViewById<TextView>(Resource.Id.noPlayersAvailableTextView));
            }
        }
        private TextView noPlayersAvailableTextView;
    }
}
