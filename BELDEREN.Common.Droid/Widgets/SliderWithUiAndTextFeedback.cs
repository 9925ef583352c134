using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BELDEREN.Common.Droid.Utils;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// A 0 to 10 slider under a title (app:title) that shows its value as a number, as a word
    /// (SliderFeedbackValues) and as a smile icon (layout_slider_with_ui_and_text_feedback).
    /// Progress raises PropertyChanged, so two-way bindings see the user's moves.
    /// </summary>
    public class SliderWithUiAndTextFeedback : LinearLayout, INotifyPropertyChanged
    {
        #region Constants
        private const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        #endregion

        #region Variables
        private int progress;
        private TextView titleLabel;
        private SeekBar seekBar;
        private TextView valueLabel;
        private TextView feedbackLabel;
        private ImageView feedbackImage;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructors
        public SliderWithUiAndTextFeedback(Context context) : this(context, null)
        {
        }

        public SliderWithUiAndTextFeedback(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_slider_with_ui_and_text_feedback, this, true);
            titleLabel = FindViewById<TextView>(Resource.Id.slider_title);
            seekBar = FindViewById<SeekBar>(Resource.Id.slider_seek_bar);
            valueLabel = FindViewById<TextView>(Resource.Id.slider_value);
            feedbackLabel = FindViewById<TextView>(Resource.Id.slider_feedback_text);
            feedbackImage = FindViewById<ImageView>(Resource.Id.slider_feedback_image);

            titleLabel.Text = WidgetAttributes.Title(Context, attrs);
            // android:max on the widget sets the range of its seek bar.
            var max = attrs?.GetAttributeIntValue(AndroidNamespace, "max", -1) ?? -1;
            if (max >= 0)
            {
                seekBar.Max = max;
            }

            seekBar.ProgressChanged += OnSeekBarProgressChanged;
            UpdateFeedback();
        }

        protected SliderWithUiAndTextFeedback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The slider's value; set by code or by the user moving the slider.
        /// </summary>
        public int Progress
        {
            get => progress;
            set
            {
                if (progress == value)
                {
                    return;
                }

                progress = value;
                seekBar.Progress = value;
                UpdateFeedback();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A disabled slider only displays its value.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                if (seekBar != null)
                {
                    seekBar.Enabled = value;
                }
            }
        }
        #endregion

        #region Private methods
        private void OnSeekBarProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            Progress = e.Progress;
        }

        /// <summary>
        /// 1 to 10 show the rating's name and icon (two ratings per icon: 1-2 awful ... 9-10 great);
        /// any other value shows only the number.
        /// </summary>
        private void UpdateFeedback()
        {
            valueLabel.Text = progress.ToString();
            var hasFeedback = Enum.IsDefined(typeof(SliderFeedbackValues), progress);
            feedbackLabel.Text = hasFeedback ? ((SliderFeedbackValues)progress).ToString() : string.Empty;
            feedbackImage.SetImageResource(hasFeedback ? PlayerFeedBackUtils.GetFeedBackResource((progress + 1) / 2) : 0);
        }

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
