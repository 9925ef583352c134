/*
 * Shows a questionnaire one question per page in a ViewPager2, with Previous, Next and Finish
 * buttons. Data loads on the first resume only. After that, each change of QuestionList rebuilds
 * the adapter and resets the page to the first question. Page selection flows through
 * OnPageChangeCallBack into OnPageChanged, which stores selectedIndex, updates the subtitle and
 * sets button visibility. Each question's InputType becomes the pager's view type, which picks the
 * layout and view holder for that page. Previous and Next are local commands that move the pager,
 * while Finish uses the view model's send command.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using AndroidX.RecyclerView.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using TelvaLin.PlayerApp.Droid.ViewHolders.Questionnaires;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using AndroidX.ViewPager2.Widget;
using Math = System.Math;
using AndroidX.AppCompat.Widget;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class QuestionnaireDetailActivity : BaseActivity, IDataContext<QuestionnaireDetailViewModel>
    {
        private IList<GalaSoft.MvvmLight.Helpers.Binding> bindings;

        /// <summary>
        /// Zero-based index of the shown page, written only by OnPageChanged. NextQuestion and
        /// PreviousQuestion step from it.
        /// </summary>
        private int selectedIndex = 0;
        /// <summary>
        /// Set before the await, so a second resume during loading does not start another load.
        /// </summary>
        private bool questionsLoaded;
        private GalaSoft.MvvmLight.Command.RelayCommand previousCommand;
        private GalaSoft.MvvmLight.Command.RelayCommand nextCommand;

        private Button previousButton;
        private Button nextButton;
        private Button finishButton;
        private ViewPager2 questionsViewPager;


        public QuestionnaireDetailViewModel ViewModel => ViewModelLocator.Get<QuestionnaireDetailViewModel>();

        public Button PreviousButton => previousButton
            ?? (previousButton = FindViewById<Button>(Resource.Id.button_questionnaire_previous));

        public Button NextButton => nextButton
            ?? (nextButton = FindViewById<Button>(Resource.Id.button_questionnaire_next));

        public Button FinishButton => finishButton
            ?? (finishButton = FindViewById<Button>(Resource.Id.button_questionnaire_finish));

        public ViewPager2 QuestionsViewPager => questionsViewPager
            ?? (questionsViewPager = FindViewById<ViewPager2>(Resource.Id.questionsViewPager));


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_questionnaire_details);

            AppBarLayout.Visibility = ViewStates.Visible;
            SupportActionBar.SetDisplayShowTitleEnabled(true);
            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetTitle(Resource.String.questionnaire_details_title);

            // Both commands can run only while the view model is not loading.
            previousCommand = new GalaSoft.MvvmLight.Command.RelayCommand(PreviousQuestion, () => !ViewModel.IsLoading, false);
            nextCommand = new GalaSoft.MvvmLight.Command.RelayCommand(NextQuestion, () => !ViewModel.IsLoading, false);

            SetBindings();
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // Loaded at the first resume only: a reload would reset the pager to the first
            // question and drop the answers given, e.g. after switching apps and back.
            if (questionsLoaded) return;
            questionsLoaded = true;
            await ViewModel.LoadDataAsync();
            UpdateQuestions();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        /// <summary>
        /// Returns true for every item, so all menu selections are consumed here. Only the Home
        /// (up) item triggers BackCommand.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }

            return true;
        }


        private void SetBindings()
        {
            bindings = new List<GalaSoft.MvvmLight.Helpers.Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.Name).WhenSourceChanges(UpdateQuestionnaireName),
                this.SetBinding(() => ViewModel.QuestionList).WhenSourceChanges(UpdateQuestions),
            };

            PreviousButton.SetCommand(previousCommand);
            NextButton.SetCommand(nextCommand);
            // Finish is wired straight to the view model. UpdateButtonsVisibility shows it only on
            // the last page in Edit mode.
            FinishButton.SetCommand(ViewModel.SendQuestionaireCommand);

            // OnPageChanged runs on each page selection, whether from the buttons or the pager
            // itself.
            QuestionsViewPager.RegisterOnPageChangeCallback(new OnPageChangeCallBack(OnPageChanged));
        }

        private void OnPageChanged (int index)
        {
            selectedIndex = index;

            // The guard keeps the subtitle from showing a count of zero when there are no
            // questions.
            if (ViewModel.QuestionList.Count > 0)
            {
                // The subtitle counts from one, so the first of 5 questions reads as 1 and 5.
                SupportActionBar.Subtitle = string.Format(GetString(Resource.String.questionnaire_details_question_indexes), selectedIndex + 1, ViewModel.QuestionList.Count);
            }

            UpdateButtonsVisibility();
        }

        private void UpdateQuestionnaireName()
        {
            if (!string.IsNullOrWhiteSpace(ViewModel.Name))
            {
                SupportActionBar.Title = ViewModel.Name;
            }
        }

        private void UpdateQuestions()
        {
            // Runs before the new adapter is set, which starts at page 0. This resets
            // selectedIndex, the subtitle and the buttons to match the first question.
            OnPageChanged(0);

            QuestionsViewPager.Adapter = ViewModel.QuestionList.GetRecyclerAdapter(BindViewHolder, CreateViewHolder, null, GetItemViewType);
        }

        /// <summary>
        /// The view type is the question's InputType as an int. CreateViewHolder casts it back to
        /// FeedbackQuestionDataType.
        /// </summary>
        private int GetItemViewType(int position)
        {
            var currentQuestion = ViewModel.QuestionList[position];
            return (int)currentQuestion.InputType;
        }

        private CachingViewHolder CreateViewHolder(ViewGroup parent, int type)
        {
            var inflater = LayoutInflater.From(parent.Context);
            // BodyCoordinates, NRS and Urine each have their own layout and holder. Every other
            // input type falls back to the observations layout.
            return (FeedbackQuestionDataType)type switch
            {
                FeedbackQuestionDataType.BodyCoordinates => new BodyPainViewHolder(inflater.Inflate(Resource.Layout.question_item_pain_scale_top, parent, false)),
                FeedbackQuestionDataType.NRS => new SliderQuestionViewHolder(inflater.Inflate(Resource.Layout.question_item_slider, parent, false)),
                FeedbackQuestionDataType.Urine => new UrineQuestionViewHolder(inflater.Inflate(Resource.Layout.question_item_urine, parent, false)),
                _ => new ObservationsViewHolder(inflater.Inflate(Resource.Layout.question_item_observations, parent, false))
            };
        }

        /// <summary>
        /// Every holder from CreateViewHolder is cast to IQuestionnaireViewHolder. Each receives
        /// its question together with the view model's ViewMode.
        /// </summary>
        private void BindViewHolder(CachingViewHolder viewHolder, FeedbackQuestionModel question, int position)
        {
            (viewHolder as IQuestionnaireViewHolder).Setup(question, ViewModel.ViewMode);
        }

        private void NextQuestion()
        {
            // Clamped at the last page. For 5 questions on index 4, Min(5, 4) keeps the pager at
            // 4.
            QuestionsViewPager.SetCurrentItem(Math.Min(selectedIndex + 1, ViewModel.QuestionList.Count - 1), true);
        }

        private void PreviousQuestion()
        {
            // Clamped at the first page. From index 0, Max(0, -1) stays at 0.
            QuestionsViewPager.SetCurrentItem(Math.Max(0, selectedIndex - 1), true);
        }

        private void UpdateButtonsVisibility()
        {
            // Previous is hidden on the first page and shown on all others.
            PreviousButton.Visibility = selectedIndex == 0 ? ViewStates.Gone : ViewStates.Visible;
            // On the last page, Next is Invisible in Edit mode so it keeps its space in the
            // layout, and Gone in any other mode.
            NextButton.Visibility = selectedIndex == ViewModel.QuestionList.Count - 1 ? ViewModel.ViewMode == VisualizationMode.Edit ? ViewStates.Invisible : ViewStates.Gone : ViewStates.Visible;
            // Finish appears only on the last page and only in Edit mode.
            FinishButton.Visibility = selectedIndex == ViewModel.QuestionList.Count - 1 && ViewModel.ViewMode == VisualizationMode.Edit ? ViewStates.Visible : ViewStates.Gone;
        }
    }

    /// <summary>
    /// Adapts an Action&lt;int&gt; to ViewPager2's page-change callback, passing on each selected
    /// position. A null action is skipped by the null-conditional call.
    /// </summary>
    internal class OnPageChangeCallBack : ViewPager2.OnPageChangeCallback
    {
        private readonly System.Action<int> onPageChanged;

        public OnPageChangeCallBack(System.Action<int> onPageChanged)
        {
            this.onPageChanged = onPageChanged;
        }

        public override void OnPageSelected(int position)
        {
            base.OnPageSelected(position);
            onPageChanged?.Invoke(position);
        }
    }
}
