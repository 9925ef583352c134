// Stand-in for Android.Widget ImageView, ImageButton, ProgressBar, AbsSeekBar and SeekBar of Mono.Android.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>Shows a drawable; keeps the source it shows and its tint.</summary>
    public class ImageView : View
    {
        public ImageView(Context context) : this(context, null) { }
        public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            var src = XmlAttributeSet.Android(attrs, "src") ?? XmlAttributeSet.App(attrs, "srcCompat");
            if (src != null) Drawable = XmlAttributeSet.Drawable(context, src);
        }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Drawable Drawable { get; private set; }

        public virtual void SetImageResource(int resId) => Drawable = resId == 0 ? null : Resources.GetDrawable(resId, null);

        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        /// <summary>The tint applied with SetColorFilter, if any.</summary>
        internal int? ColorFilter { get; private set; }

        /// <summary>
        /// The mode is ignored and only the color's ARGB value is kept; Android's ImageView applies
        /// a PorterDuffColorFilter with that mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color.ToArgb();

        public void SetColorFilter(Color color) => ColorFilter = color.ToArgb();

        public void ClearColorFilter() => ColorFilter = null;

        /// <summary>
        /// The setter only stores the list here, while Android's ImageView also tints the drawable
        /// it shows.
        /// </summary>
        public virtual ColorStateList ImageTintList { get; set; }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : this(context, null) { }
        public ImageButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
            Focusable = true;
        }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A progress value between Min and Max.</summary>
    public class ProgressBar : View
    {
        private int progress;
        private int max = 100;
        private int min;

        public ProgressBar(Context context) : this(context, null) { }
        public ProgressBar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs == null) return;
            max = attrs.GetAttributeIntValue(XmlAttributeSet.AndroidNamespace, "max", 100);
            min = attrs.GetAttributeIntValue(XmlAttributeSet.AndroidNamespace, "min", 0);
            progress = Math.Max(min, Math.Min(max, attrs.GetAttributeIntValue(XmlAttributeSet.AndroidNamespace, "progress", 0)));
            Indeterminate = attrs.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "indeterminate", GetType() == typeof(ProgressBar) && XmlAttributeSet.Android(attrs, "max") == null);
        }
        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual int Progress
        {
            get => progress;
            set => SetProgressInternal(value, false);
        }

        internal void SetProgressInternal(int value, bool fromUser)
        {
            if (Indeterminate) return;
            value = Math.Max(min, Math.Min(max, value));
            if (value == progress) return;
            progress = value;
            OnProgressRefresh(value, fromUser);
        }

        internal virtual void OnProgressRefresh(int value, bool fromUser) { }

        public virtual int Max
        {
            get => max;
            set
            {
                max = Math.Max(min, value);
                if (progress > max) SetProgressInternal(max, false);
            }
        }

        public virtual int Min
        {
            get => min;
            set
            {
                min = Math.Min(value, max);
                if (progress < min) SetProgressInternal(min, false);
            }
        }

        public virtual bool Indeterminate { get; set; }

        /// <summary>
        /// This is only stored here; Android also applies the tint to the progress drawable.
        /// </summary>
        public virtual ColorStateList ProgressTintList { get; set; }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { Clickable = true; }
        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        protected AbsSeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        protected AbsSeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// This is only stored here; Android also tints the thumb drawable.
        /// </summary>
        public virtual ColorStateList ThumbTintList { get; set; }
    }

    /// <summary>A draggable progress bar; the user's drags raise the tracking and progress events.</summary>
    public class SeekBar : AbsSeekBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;

        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        internal override void OnProgressRefresh(int value, bool fromUser)
        {
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, fromUser));
        }

        /// <summary>The user drags the thumb to a value.</summary>
        internal void Slide(int value)
        {
            StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
            SetProgressInternal(value, true);
            StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs
        {
            public StartTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }
    }
}
