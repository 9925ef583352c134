/*
 * Bottom sheet that shows a training session or game together with an intensity seek bar, in two
 * modes. ShowTrainingIntensityFormAsync opens it editable and returns a task that completes on
 * dismissal, with the saved intensity or null. ShowTrainingIntensity opens it read-only with no
 * task. While editing, PropertyChanged keeps setValue current, Save or Cancel write result and
 * dismiss, and OnDismiss hands result to the waiting task.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Droid.Decorators;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.BottomSheet;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.PlayerApp.Droid.Widgets
{
    public class BottomSheetTrainingForm : BottomSheetDialogFragment
    {
        private Button saveButton;
        private Button cancelButton;
        private Button closeButton;
        private readonly RelayCommand saveCommand;
        private readonly RelayCommand cancelCommand;
        /// <summary>
        /// True in the async form mode. False disables the seek bar and presets it from the
        /// session.
        /// </summary>
        private bool allowModifyValues;
        /// <summary>
        /// Null in read-only mode, so OnDismiss has nothing to complete.
        /// </summary>
        private TaskCompletionSource<int?> resultTask;
        /// <summary>
        /// What OnDismiss reports: the saved value, or null after Cancel, after close or after any
        /// other dismissal.
        /// </summary>
        private int? result;
        /// <summary>
        /// Latest seek bar progress. Only Save copies it into result.
        /// </summary>
        private int setValue;
        private TrainingSession trainingSession;
        private CaptionSeekBar seekBar;

        public BottomSheetTrainingForm()
        {
            saveCommand = this.CreateSaveCommand();
            cancelCommand = this.CreateCancelCommand();
        }

        private RelayCommand CreateSaveCommand()
        {
            return new RelayCommand(OnSave);
        }

        private RelayCommand CreateCancelCommand()
        {
            return new RelayCommand(OnCancel);
        }

        public Task<int?> ShowTrainingIntensityFormAsync(AndroidX.AppCompat.App.AppCompatActivity activity, TrainingSession trainingSession)
        {
            // State is reset on every call so a reused instance does not return a previous
            // session's value. A save without moving the bar returns 0.
            result = null;
            setValue = 0;
            allowModifyValues = true;
            this.trainingSession = trainingSession;
            resultTask = new TaskCompletionSource<int?>();
            Show(activity.SupportFragmentManager, nameof(BottomSheetTrainingForm));
            return resultTask.Task;
        }

        public void ShowTrainingIntensity(AndroidX.AppCompat.App.AppCompatActivity activity, TrainingSession trainingSession)
        {
            // No task is created here, so the caller gets nothing back and OnDismiss completes
            // nothing.
            allowModifyValues = false;
            resultTask = null;
            this.trainingSession = trainingSession;
            Show(activity.SupportFragmentManager, nameof(BottomSheetTrainingForm));
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(StyleNormal, Resource.Style.AppTheme_BottomSheetDialogTheme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Made again by the system, the sheet has no session and no caller waiting for it, so
            // it closes.
            if (trainingSession == null)
            {
                Dismiss();
                return null;
            }

            var view = inflater.Inflate(Resource.Layout.bottom_sheet_training_form, container,true);
            var titleLabel = view.FindViewById<TextView>(Resource.Id.title_label);
            var teamLabel = view.FindViewById<TextView>(Resource.Id.team_label);
            var dateLabel = view.FindViewById<TextView>(Resource.Id.date_label);
            seekBar = view.FindViewById<CaptionSeekBar>(Resource.Id.seeker_bar);
            var seekerBarContent = view.FindViewById<LinearLayout>(Resource.Id.seeker_bar_content);
            saveButton = view.FindViewById<Button>(Resource.Id.save_button);
            cancelButton = view.FindViewById<Button>(Resource.Id.cancel_button);
            closeButton = view.FindViewById<Button>(Resource.Id.close_button);

            // The title and team text depend on IsGame, and the date is shown with a 24-hour time.
            titleLabel.Text = Context.GetString(trainingSession.IsGame ? Resource.String.label_topico_partido : Resource.String.label_topico_entrenamiento);
            teamLabel.Text = trainingSession.IsGame ? trainingSession.TeamName : Context.GetString(Resource.String.label_team) + " " + trainingSession.TeamName;
            dateLabel.Text = trainingSession.Date.ToString("dd-MM-yyyy HH:mm");
            seekBar.Decorator = new TrainingIntensitySeekBarDecorator();
            seekBar.PropertyChanged += OnPropertyChanged;
            // Editing starts from 0 rather than from the session's intensity. Read-only mode shows
            // the stored intensity, or 0 when there is none.
            seekBar.SeekBar.Progress = allowModifyValues ? 0 : trainingSession.Intensity ?? 0;
            seekBar.IsEnabled = allowModifyValues;
            // Both visibilities depend only on Intensity. With an intensity the bar content is
            // hidden and the close button shown; without one, the reverse.
            closeButton.Visibility = !trainingSession.Intensity.HasValue ? ViewStates.Gone : ViewStates.Visible;
            seekerBarContent.Visibility = trainingSession.Intensity.HasValue ? ViewStates.Gone : ViewStates.Visible;
            
            saveButton.SetCommand(nameof(saveButton.Click), saveCommand);
            cancelButton.SetCommand(nameof(cancelButton.Click), cancelCommand);
            // Close reuses the cancel command, so closing also reports null.
            closeButton.SetCommand(nameof(closeButton.Click), cancelCommand);
            return view;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Null-conditional because OnCreateView may have dismissed early without creating
            // these views.
            seekBar?.PropertyChanged -= OnPropertyChanged;
            saveButton?.Dispose();
            cancelButton?.Dispose();
            closeButton?.Dispose();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The current Progress is taken whichever property changed. A sender that is not a
            // CaptionSeekBar gives 0.
            this.setValue = (sender as CaptionSeekBar)?.Progress ?? 0;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Completes the caller's task with result. In read-only mode resultTask is null and
            // this does nothing.
            this.resultTask?.SetResult(this.result);
        }

        private void OnSave()
        {
            this.result = this.setValue;
            this.Dismiss();
        }

        private void OnCancel()
        {
            this.result = null;
            this.Dismiss();
        }
    }
}
