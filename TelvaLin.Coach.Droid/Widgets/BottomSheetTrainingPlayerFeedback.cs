/*
 * Bottom sheet where a coach records one player's training feedback: an absence state picked from
 * a row of tag buttons and an intensity picked on a seek bar. Callers open it with
 * ShowTrainingIntensityFormAsync, which stores the player and a TaskCompletionSource before
 * showing. OnCreateView then reads the player to pre-select its stored state and intensity, and
 * user input updates the shared playerFeedback. Save completes the task with that feedback, while
 * cancel or any other dismissal completes it with null through OnDismiss.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Graphics.Drawables;
using BELDEREN.Common.Droid.Interfaces;
using GalaSoft.MvvmLight.Command;
using TelvaLin.Coach.Data.Domain.Training;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Droid.Widgets;
using System.Threading.Tasks;
using TelvaLin.Coach.Droid.Decorators;
using TelvaLin.Coach.Data.Domain.Coach;
using TelvaLin.Coach.Data;
using TelvaLin.Coach.Data.Enums;
using Google.Android.Material.BottomSheet;
using System.ComponentModel;
using Android.Content;

namespace TelvaLin.Coach.Droid.Widgets
{
    public class BottomSheetTrainingPlayerFeedback : BottomSheetDialogFragment
    {
        /// <summary>
        /// Buttons kept in the order they were added; each button's Tag is its index both here and
        /// in absenceItems.
        /// </summary>
        private List<TagView> stateButtons = new List<TagView>();
        private List<TrainingAbsenceItem> absenceItems;
        private TrainingUnitPlayer trainingUnitPlayer;
        /// <summary>
        /// Filled in as the user interacts; this object is what Save hands back.
        /// </summary>
        private TrainingPlayerFeedback playerFeedback = new TrainingPlayerFeedback();
        private readonly RelayCommand saveCommand;
        private readonly RelayCommand cancelCommand;
        private LinearLayout statesLayout;
        private CaptionSeekBar seekBar;
        private Button saveButton;
        private Button cancelButton;
        /// <summary>
        /// Created on each call to ShowTrainingIntensityFormAsync. It stays null if the sheet is
        /// shown some other way, which the ?. calls tolerate.
        /// </summary>
        private TaskCompletionSource<TrainingPlayerFeedback> resultTask;

        public BottomSheetTrainingPlayerFeedback()
        {
            // Built once per instance, so the item order matches the order of the buttons added in
            // OnCreateView.
            absenceItems = GetAbsenceItems();
            saveCommand = new RelayCommand(OnSave, false);
            cancelCommand = new RelayCommand(OnCancel, false);
        }

        #region Public methods

        /// <summary>
        /// Use this instead of Show, because OnCreateView reads trainingUnitPlayer. The returned
        /// task completes with the feedback when Save is pressed, and with null when the sheet is
        /// cancelled or dismissed.
        /// </summary>
        public Task<TrainingPlayerFeedback> ShowTrainingIntensityFormAsync(FragmentActivity activity, TrainingUnitPlayer trainingUnitPlayer)
        {
            this.trainingUnitPlayer = trainingUnitPlayer;
            resultTask = new TaskCompletionSource<TrainingPlayerFeedback>();
            Show(activity.SupportFragmentManager, nameof(BottomSheetTrainingPlayerFeedback));
            return resultTask.Task;
        }

        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(DialogFragment.StyleNormal, Resource.Style.BottomSheetDialogTheme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Made again by the system, the sheet has no player and no caller waiting for it, so it
            // closes.
            if (trainingUnitPlayer == null)
            {
                Dismiss();
                return null;
            }

            var view = inflater.Inflate(Resource.Layout.bottomsheet_training_intensity, container, true);
            var titleView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            titleView.Text = trainingUnitPlayer.Player.FullName;

            statesLayout = view.FindViewById<LinearLayout>(Resource.Id.statesLayout);
            // One button per absence item, added in list order, so item i of absenceItems is the
            // button tagged i.
            absenceItems.ForEach((trainingState) =>
            {
                AddStateButton(trainingState.Name);
            });

            seekBar = view.FindViewById<CaptionSeekBar>(Resource.Id.seekBar);
            seekBar.Decorator = new TrainingIntensitySeekBarDecorator();
            // Each property change of the slider copies its progress into the feedback.
            seekBar.PropertyChanged += OnPropertyChanged;

            // The slider starts from the stored intensity, or 0 when there is none. The same value
            // goes to the caption, the inner SeekBar and the feedback, so pressing Save without
            // touching the slider returns it unchanged.
            var progress = trainingUnitPlayer.Intensity.GetValueOrDefault();
            seekBar.Progress = progress;
            seekBar.SeekBar.Progress = progress;
            playerFeedback.Intensity = progress;

            saveButton = view.FindViewById<Button>(Resource.Id.saveButton);
            saveButton.SetCommand(saveCommand);
            cancelButton = view.FindViewById<Button>(Resource.Id.cancelButton);
            cancelButton.SetCommand(cancelCommand);
            return view;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Uses ?. because these views stay null when OnCreateView dismissed early.
            seekBar?.PropertyChanged -= OnPropertyChanged;
            saveButton?.Dispose();
            cancelButton?.Dispose();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Cancel, back or a tap outside ends the wait with no feedback; after Save the task
            // already holds the feedback.
            resultTask?.TrySetResult(null);
        }

        private void AddStateButton(string text)
        {
            var stateButton = new TagView(Context) { Name = text };
            statesLayout.AddView(stateButton);
            stateButtons.Add(stateButton);
            stateButton.Click += StateButtonClick;
            // The tag is the button's index: 0 for the first button, 1 for the second.
            stateButton.Tag = stateButtons.Count - 1;
            var value = (int)stateButton?.Tag + 1;
            var isSelected = false;
            // Pre-selection compares the index plus one with the stored absence type, so tag 0
            // matches type 1. A null type selects nothing.
            if (value == trainingUnitPlayer.AusenceType)
            {
                isSelected = true;
                playerFeedback.AbsenceType = trainingUnitPlayer.AusenceType.GetValueOrDefault();
            }
            SetStateButtonColors(stateButton, isSelected);
        }

        private void StateButtonClick(object sender, EventArgs e)
        {
            var button = sender as TagView;
            // The clicked button's tag indexes absenceItems, and the feedback takes that item's
            // enum Id.
            var absenceItem = absenceItems[(int)button.Tag];
            playerFeedback.AbsenceType = absenceItem.Id;
            absenceItems.ForEach((state) =>
            {
                state.IsSelected = false;
            });
            absenceItem.IsSelected = true;

            // Repaints every button as unselected and then the clicked one as selected, so exactly
            // one appears selected after a click.
            stateButtons.ForEach((stateButton) =>
            {
                SetStateButtonColors(stateButton, false);
            });

            SetStateButtonColors(button, absenceItem.IsSelected);
        }

        private void SetStateButtonColors(TagView tag, bool isSelected)
        {
            var tagBackground = isSelected ? Resource.Drawable.btn_selected : Resource.Drawable.btn_unselected;
            tag.TagBackground = tagBackground;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A sender that is not a CaptionSeekBar gives an intensity of 0.
            playerFeedback.Intensity = (sender as CaptionSeekBar)?.Progress ?? 0;
        }

        private void OnSave()
        {
            // SetResult runs before Dismiss. OnDismiss then calls TrySetResult(null), which does
            // nothing on a completed task, so the caller receives this feedback.
            resultTask?.SetResult(playerFeedback);
            Dismiss();
        }

        private void OnCancel()
        {
            // Discards the choices made so far. Dismiss then leads OnDismiss to complete the task
            // with null.
            playerFeedback = new TrainingPlayerFeedback();
            Dismiss();
        }

        /// <summary>
        /// Creates one unselected item per AusenceType entry, taking Id and Name from the enum
        /// dictionary in its enumeration order.
        /// </summary>
        private List<TrainingAbsenceItem> GetAbsenceItems()
        {
            var enumDict = EnumExtension.ToDictionary<AusenceType>();
            List<TrainingAbsenceItem> trainingAbsenceItems = new List<TrainingAbsenceItem>();
            foreach (var pair in enumDict)
            {
                trainingAbsenceItems.Add(new TrainingAbsenceItem() { Id = pair.Key, Name = pair.Value, IsSelected = false });
            }
            return trainingAbsenceItems;
        }
    }
}
