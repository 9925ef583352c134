/*
 * Shows a training unit's exercises as horizontal pages, one per entry in the view model's
 * TrainingUnitPhaseTypes, with a tab strip above them. OnCreate loads the view model data first,
 * because both the toolbar title and the pager adapter read that list. The title comes from the
 * first entry's phase type. TabLayoutMediator then builds one numbered tab per page. Swiping is
 * turned off, so pages change by tapping a tab. The toolbar's back arrow runs the view model's
 * BackCommand, and that handler is unsubscribed in OnDestroy.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content.PM;
using Android.Views;
using TelvaLin.PlayerApp.Data.Enums;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using Google.Android.Material.Tabs;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Utils;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ContentExercisesActivity : BaseActivity, IDataContext<ContentExercisesViewModel>
    {
        private TabLayout exercisesTabLayout;
        private ViewPager2 exercisesViewPager;

        public ContentExercisesViewModel ViewModel => ViewModelLocator.Get<ContentExercisesViewModel>();

        /// <summary>
        /// Looks the view up on first access and caches it. If read before SetContentView, the
        /// lookup yields null, nothing is cached, and the next access tries again.
        /// </summary>
        public TabLayout ExercisesTabLayout => exercisesTabLayout ?? (exercisesTabLayout = FindViewById<TabLayout>(Resource.Id.activity_exercises_tabs));
        public ViewPager2 ExercisesViewPager => exercisesViewPager ?? (exercisesViewPager = FindViewById<ViewPager2>(Resource.Id.exercises_tabs_viewPager));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_exercises);

            // Must come before SetupToolbar and SetupTabLayout, which both read
            // TrainingUnitPhaseTypes. The toolbar indexes entry 0, so an empty list throws there.
            ViewModel.LoadData();
            SetupToolbar();
            SetupTabLayout();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Toolbar.NavigationClick -= Toolbar_NavigationClick;
        }

        private void SetupToolbar()
        {
            // The first phase's numeric type is cast to TrainingPhaseType and mapped by GetLabel
            // to a string resource id for the title.
            SupportActionBar.SetTitle(GetLabel((TrainingPhaseType)ViewModel.TrainingUnitPhaseTypes[0].TrainingPhaseType));
            AppBarLayout.Visibility = ViewStates.Visible;
            Toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back_primary_24dp);
            Toolbar.NavigationClick += Toolbar_NavigationClick;
        }

        private void SetupTabLayout()
        {
            // The adapter makes one page per list item. OnCreateViewHolder inflates each page and
            // OnBindViewHolder fills it with its item.
            ExercisesViewPager.Adapter = ViewModel.TrainingUnitPhaseTypes.GetRecyclerAdapter(OnBindViewHolder, OnCreateViewHolder);
            ExercisesViewPager.UserInputEnabled = false;
            ExercisesViewPager.Orientation = ViewPager2.OrientationHorizontal;
            // The adapter must be set before Attach, which fails without one. The mediator then
            // creates a tab per adapter item and calls OnConfigureTab for each.
            new TabLayoutMediator(ExercisesTabLayout, ExercisesViewPager, new TabLayoutConfigurationStrategy(OnConfigureTab)).Attach();
        }

        private void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, Data.Domain.TrainingUnitTrainingPhaseType unitTrainingPhaseType, int position)
        {
            (viewHolder as ContentExercisesViewHolder).Update(unitTrainingPhaseType);
        }

        private RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new ContentExercisesViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_exercise_page, parent, false));
        }

        private void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            tab.SetCustomView(Resource.Layout.view_exercise_page_indicator);

            var tabText = tab.CustomView as TextView;
            var tabContainer = tabText.Parent as TabLayout.TabView;

            // Only the left padding is replaced, by the custom_tab_padding dimension. The current
            // top, right and bottom paddings are passed back unchanged.
            tabContainer.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.custom_tab_padding), tabContainer.PaddingTop, tabContainer.PaddingRight, tabContainer.PaddingBottom);
            // Positions start at zero, so the first tab shows 1 in the formatted turn label.
            tabText.Text = string.Format(GetString(Resource.String.content_exercises_item_turn), position + 1);
        }

        private void Toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e)
        {
            ViewModel.BackCommand.Execute(null);
        }
        /// <summary>
        /// Any phase type not listed, including undefined numeric values, falls back to the same
        /// label as InitialGames.
        /// </summary>
        private int GetLabel(TrainingPhaseType trainingPhaseType)
            => trainingPhaseType switch
            {
                TrainingPhaseType.InitialGames => Resource.String.units_training_active_game_step,
                TrainingPhaseType.PartialGame => Resource.String.units_training_reduced_game_step,
                TrainingPhaseType.Workout => Resource.String.units_training_main_step,
                TrainingPhaseType.AdaptedGame => Resource.String.units_training_adapted_game_step,
                TrainingPhaseType.FinalGame => Resource.String.units_training_final_game_step,
                _ => Resource.String.units_training_active_game_step
            };
    }
}
