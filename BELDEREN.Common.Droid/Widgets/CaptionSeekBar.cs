using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using BELDEREN.Common.Droid.Interfaces;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// A seek bar with a value label and a caption label (layout_caption_seek_bar). On every change
    /// of the value its Decorator updates the bar and both labels, and PropertyChanged is raised
    /// for Progress.
    /// </summary>
    public class CaptionSeekBar : LinearLayout, INotifyPropertyChanged
    {
        #region Variables
        private int progress;
        private bool isEnabled = true;
        private ISeekBarDecorator decorator;
        private TextView valueLabel;
        private TextView captionLabel;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructors
        public CaptionSeekBar(Context context) : this(context, null)
        {
        }

        public CaptionSeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_caption_seek_bar, this, true);
            SeekBar = FindViewById<AppCompatSeekBar>(Resource.Id.caption_seek_bar_seek_bar);
            valueLabel = FindViewById<TextView>(Resource.Id.caption_seek_bar_value);
            captionLabel = FindViewById<TextView>(Resource.Id.caption_seek_bar_caption);
            SeekBar.ProgressChanged += OnSeekBarProgressChanged;
        }

        protected CaptionSeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The inner seek bar; setting its Progress also sets this control's Progress.
        /// </summary>
        public AppCompatSeekBar SeekBar { get; private set; }

        /// <summary>
        /// Paints the bar and the labels for a value; applied at once when set.
        /// </summary>
        public ISeekBarDecorator Decorator
        {
            get => decorator;
            set
            {
                decorator = value;
                Decorate();
            }
        }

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
                SeekBar.Progress = value;
                Decorate();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Whether the user can move the bar; the decorator is told too.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                SeekBar.Enabled = value;
                Decorate();
            }
        }
        #endregion

        #region Private methods
        private void OnSeekBarProgressChanged(object sender, Android.Widget.SeekBar.ProgressChangedEventArgs e)
        {
            Progress = e.Progress;
        }

        private void Decorate()
        {
            decorator?.UpdateValue(progress, isEnabled, SeekBar, valueLabel, captionLabel);
        }

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
