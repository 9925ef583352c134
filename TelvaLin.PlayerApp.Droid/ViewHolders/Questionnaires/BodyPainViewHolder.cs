/*
 * Renders a body-pain question: an InjuriesView figure that can be flipped between front and back,
 * plus a wrapping list of the injured areas on the visible side. Setup wraps the question in a
 * BodyInjuriesFeedbackQuestion. It binds the figure to the wrapper's side flag and injury
 * collection, builds the list adapter over its InjuriesList, then subscribes to changes in
 * Injuries. Each change refilters the visible list and writes the serialized injuries back into
 * Question.Answer. Clean removes the subscription made by the latest Setup.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Android.Flexbox;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.PlayerApp.Core.Converters;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.PlayerApp.Droid.ViewHolders.Questionnaires
{
    public class BodyPainViewHolder : BaseQuestionaireViewHolder
    {
        #region Fields

        private bool frontBodySelected;

        #endregion

        #region Views

        readonly TextView questionTv;
        readonly TextView descriptionTv;
        readonly InjuriesView injuriesView;
        readonly RecyclerView injuredAreasList;

        #endregion

        #region Properties

        /// <summary>
        /// The one-way binding from the wrapper's flag sets this property, so each side change
        /// refilters the list.
        /// </summary>
        public bool FrontBodySelected
        {
            get => frontBodySelected;
            set
            {
                frontBodySelected = value;
                UpdateInjuriesList(FrontBodySelected);
            }
        }
        private BodyInjuriesFeedbackQuestion bodyInjuriesFeedbackQuestion;

        protected override FeedbackQuestionModel Question { get; set; }

        #endregion

        #region Constructor

        public BodyPainViewHolder(View itemView) : base(itemView)
        {
            questionTv = itemView.FindViewById<TextView>(Resource.Id.questionTv);
            descriptionTv = itemView.FindViewById<TextView>(Resource.Id.descriptionTv);
            injuriesView = itemView.FindViewById<InjuriesView>(Resource.Id.injuriesView);
            injuredAreasList = itemView.FindViewById<RecyclerView>(Resource.Id.injuredAreasList);
        }

        #endregion

        public override void Setup(FeedbackQuestionModel question, VisualizationMode viewMode)
        {
            Question = question;
            descriptionTv.Text = Question.Description;
            descriptionTv.Visibility = string.IsNullOrWhiteSpace(Question.Description)
                ? ViewStates.Gone
                : ViewStates.Visible;
            ClickBlockView.Visibility = viewMode != VisualizationMode.Edit ? ViewStates.Visible : ViewStates.Gone;

            // A new wrapper is built on every Setup from the question's order, id, text and
            // answer. The figure and list read from this wrapper, not from the question directly.
            bodyInjuriesFeedbackQuestion = new BodyInjuriesFeedbackQuestion(question.Order, question.QuestionId, question.Question, question.Answer);

            // This has to run after the wrapper is created, because the binding expressions read
            // bodyInjuriesFeedbackQuestion.
            SetBindings();

            InitRecyclerView();

            // From here on, every add or remove keeps the visible list and Question.Answer in
            // step.
            bodyInjuriesFeedbackQuestion.Injuries.CollectionChanged += Injuries_CollectionChanged;
        }

        public override void Clean()
        {
            base.Clean();
            // Detaches from the wrapper made by the latest Setup, so a recycled holder stops
            // rewriting an earlier question's answer.
            bodyInjuriesFeedbackQuestion.Injuries.CollectionChanged -= Injuries_CollectionChanged;
        }

        private void InitRecyclerView()
        {
            // The adapter observes InjuriesList, not Injuries. InjuriesList holds only the areas
            // for the visible side and is refilled by UpdateInjuriesList.
            injuredAreasList.SetAdapter(bodyInjuriesFeedbackQuestion.InjuriesList.GetRecyclerAdapter<Injury, CachingViewHolder>(
                                            bindViewHolder: BindViewHolder,
                                            createViewHolder: CreateViewHolder
                                        ));

            // Items run left to right and wrap onto new lines when a line is full.
            var layoutManager = new FlexboxLayoutManager(ItemView.Context)
            {
                FlexDirection = FlexDirection.Row,
                JustifyContent = JustifyContent.FlexStart,
                FlexWrap = FlexWrap.Wrap
            };

            injuredAreasList.SetLayoutManager(layoutManager);
        }

        private CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            return new InjuredAreaViewHolder(Android.Views.LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.item_injured_area, parent, false));
        }
        
        /// <summary>
        /// Each row's remove callback captures its own injury, so a tap removes that record even
        /// after the list has been refiltered.
        /// </summary>
        private void BindViewHolder(CachingViewHolder holder, Injury injury, int position)
        {
            (holder as InjuredAreaViewHolder).SetHolder(ItemView.Context, injury, (s, e) =>
            {
                RemoveInjureArea(injury);
            });
        }

        /// <summary>
        /// Finds the entry equal to record by == and removes it from the full collection, then
        /// refilters using the wrapper's flag. The binding keeps that flag equal to
        /// FrontBodySelected.
        /// </summary>
        private void RemoveInjureArea(Injury record)
        {
            bodyInjuriesFeedbackQuestion.Injuries.Remove(
                    bodyInjuriesFeedbackQuestion.Injuries.FirstOrDefault(x => x == record)
            );

            UpdateInjuriesList(bodyInjuriesFeedbackQuestion.FrontBodySelected);
        }

        /// <summary>
        /// Shows an injury when IsBack is the opposite of the front flag. For example, front
        /// selected (true) lists only injuries whose IsBack is false. Nothing happens if either
        /// collection is null.
        /// </summary>
        private void UpdateInjuriesList(bool frontBodySelected)
        {
            if (bodyInjuriesFeedbackQuestion.Injuries != null && bodyInjuriesFeedbackQuestion.InjuriesList != null)
            {
                var filteredInjuriesAreas = bodyInjuriesFeedbackQuestion.Injuries.Where(x => x.IsBack == !frontBodySelected);
                bodyInjuriesFeedbackQuestion.InjuriesList.Reset(filteredInjuriesAreas);
            }
        }

        private void SetBindings()
        {
            bindings.Add(this.SetBinding(() => Question.Question, () => questionTv.Text));
            // Two-way: flipping the figure updates the wrapper's flag, and changes to the flag
            // turn the figure.
            bindings.Add(this.SetBinding(() => bodyInjuriesFeedbackQuestion.FrontBodySelected, () => injuriesView.IsFrontView, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay, false, false));
            // The figure receives the full collection with both sides, while the list below shows
            // only one side.
            bindings.Add(this.SetBinding(() => bodyInjuriesFeedbackQuestion.Injuries, () => injuriesView.Injuries, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay));

            // Pushes each flag change into FrontBodySelected, whose setter refilters the list.
            // Together with the two-way binding, flipping the figure switches which side is
            // listed.
            bindings.Add(this.SetBinding(() => bodyInjuriesFeedbackQuestion.FrontBodySelected, () => FrontBodySelected, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, false, false));
        }

        private void Injuries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateInjuriesList(FrontBodySelected);

            var bodyInjuries = sender as FastObservableCollection<Injury>;
            // The answer is rebuilt from the whole collection after every change, never patched,
            // so it matches the current injuries.
            Question.Answer = BodyInjuriesConverter.ConvertToSerializableInjuriesList(bodyInjuries);
        }
    }
}
