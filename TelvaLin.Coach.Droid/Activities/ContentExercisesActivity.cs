/*
 * Shows the exercises of a training unit as one horizontal page per training phase, with a
 * numbered tab for each. OnCreate loads the view model data first, because both the toolbar title
 * and the pager adapter are built from the phase type collection. The pager's adapter binds each
 * phase to a ContentExercisesViewHolder, and a TabLayoutMediator keeps the tab strip and the pages
 * in step, calling OnConfigureTab for each position. The toolbar's back arrow runs the view
 * model's back command, and that click handler is removed in OnDestroy.
 */
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain.Training;
using TelvaLin.Coach.Data.Enums;
using TelvaLin.Coach.Droid.ViewHolders;
using Google.Android.Material.Tabs;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Utils;
using Resource = TelvaLin.Coach.Droid.Resource;
using TextView = Android.Widget.TextView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ContentExercisesActivity : BaseActivity, BELDEREN.Common.Core.Interfaces.IDataContext<ContentExercisesViewModel>
    {
        private TabLayout exercisesTabLayout;
        private ViewPager2 exercisesViewPager;

        public ContentExercisesViewModel ViewModel => ViewModelLocator.Get<ContentExercisesViewModel>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_content_exercises);
            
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
            // The title uses the first phase type, so the collection must hold at least one entry
            // by this point; ElementAt(0) throws on an empty sequence.
            SupportActionBar.SetTitle(
                GetLabel((TrainingPhaseType) ViewModel.TrainingUnitPhaseTypes.ElementAt(0).TrainingPhaseType));
            AppBarLayout.Visibility = ViewStates.Visible;
            Toolbar.SetNavigationIcon(Resource.Drawable.ic_back_arrow);
            Toolbar.NavigationClick += Toolbar_NavigationClick;
        }

        private void SetupTabLayout()
        {
            ExercisesViewPager.Adapter =
                ViewModel.TrainingUnitPhaseTypes.GetRecyclerAdapter<TrainingUnitTrainingPhaseType, RecyclerView.ViewHolder>(
                    OnBindViewHolder, OnCreateViewHolder);

            // Swiping is turned off, so pages change only when a tab is selected.
            ExercisesViewPager.UserInputEnabled = false;
            ExercisesViewPager.Orientation = ViewPager2.OrientationHorizontal;

            new TabLayoutMediator(ExercisesTabLayout, ExercisesViewPager,
                new TabLayoutConfigurationStrategy(OnConfigureTab)).Attach();
        }
        
        #region Private Methods

        /// <summary>
        /// Holders come from OnCreateViewHolder, so the cast yields a ContentExercisesViewHolder.
        /// </summary>
        private void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, TrainingUnitTrainingPhaseType unitTrainingPhaseType, int position) 
            => (viewHolder as ContentExercisesViewHolder).Update(unitTrainingPhaseType);

        /// <summary>
        /// The second argument is the view type, not an item position; one row layout is used for
        /// every page.
        /// </summary>
        private RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int position) 
            => new ContentExercisesViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_exercise_list, parent, false));
        
        private void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            tab.SetCustomView(Resource.Layout.training_unit_exercises_tab_item);
            var tabView = tab.CustomView as TextView;
            var tabParent = tabView.Parent as TabLayout.TabView;
            // Only the start padding changes, set to the toolbar height dimension; the other three
            // sides keep the tab view's existing padding.
            tabParent.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.training_unit_exercises_toolbar_height), tabParent.PaddingTop, tabParent.PaddingRight, tabParent.PaddingBottom);
            // Tabs are numbered from one: position 0 fills the training_phase_number format with
            // 1, and position 2 fills it with 3.
            tabView.Text = string.Format(GetString(Resource.String.training_phase_number), position + 1);
        }
        
        private void Toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e) =>
            ViewModel.BackCommand.Execute(null);
        
        /// <summary>
        /// Maps a phase type to a string resource id for the toolbar title; any unlisted value
        /// falls back to the reactivation label.
        /// </summary>
        private int GetLabel(TrainingPhaseType trainingPhaseType)
        {
            switch (trainingPhaseType)
            {
                case TrainingPhaseType.Reactivation:
                    return TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeReactivation;
                
                case TrainingPhaseType.Preparation:
                    return TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypePreparation;
                
                case TrainingPhaseType.Field:
                    return TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeField;
                
                case TrainingPhaseType.Cooldown:
                    return TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeCooldown;
                
                case TrainingPhaseType.Report:
                    return TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeReport;
                
                default:
                    return TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeReactivation;
            }
        }
        #endregion

        public TabLayout ExercisesTabLayout =>
            exercisesTabLayout ?? (exercisesTabLayout = FindViewById<TabLayout>(Resource.Id.exercisesTabLayout));

        public ViewPager2 ExercisesViewPager =>
            exercisesViewPager ?? (exercisesViewPager = FindViewById<ViewPager2>(Resource.Id.exercisesViewPager));
    }
}
