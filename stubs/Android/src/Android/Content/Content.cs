// Stand-in for Android.Content of Mono.Android: Context, ContextWrapper, Intent and the dialog interfaces.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Content
{
    /// <summary>Access to the app's resources and to starting activities.</summary>
    public abstract class Context : Java.Lang.Object
    {
        protected Context() { }

        protected Context(IntPtr handle, JniHandleOwnership transfer) { }

        public virtual Resources Resources => Resources.System;

        public virtual Context ApplicationContext => AppRuntime.Application ?? this;

        public virtual string PackageName => AppRuntime.PackageName;

        public virtual Android.Content.PM.PackageManager PackageManager => Android.Content.PM.AppPackageManager.Instance;

        /// <summary>
        /// Always null here, so the drawable and color getters pass no theme; on Android a context
        /// has a theme.
        /// </summary>
        public virtual Resources.Theme Theme => null;

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public Java.Lang.ICharSequence GetText(int resId) => Resources.GetTextFormatted(resId);

        public Drawable GetDrawable(int id) => Resources.GetDrawable(id, Theme);

        public int GetColor(int id) => Resources.GetColor(id, Theme);

        public ColorStateList GetColorStateList(int id) => Resources.GetColorStateList(id, Theme);

        /// <summary>
        /// Android throws when a non-activity context starts an activity without
        /// ActivityFlags.NewTask; no flag is checked here.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            AppRuntime.StartActivity(this, intent, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => ObtainStyledAttributes(set, attrs, 0, 0);

        public TypedArray ObtainStyledAttributes(int[] attrs) => ObtainStyledAttributes(null, attrs, 0, 0);

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
        {
            // Ignores defStyleAttr, defStyleRes and the theme, which Android falls back to, and
            // reads each raw string from the XML set only, so a null set leaves every value null;
            // a name like android_textSize is read as textSize in the android namespace, any other
            // name in the app namespace.
            var values = new string[attrs?.Length ?? 0];
            for (var i = 0; i < values.Length; i++)
            {
                if (set == null) continue;
                if (!ResourceIdManager.TryGetName(attrs[i], out _, out var name)) continue;
                if (name.StartsWith("android_", StringComparison.Ordinal))
                {
                    values[i] = set.GetAttributeValue(XmlAttributeSet.AndroidNamespace, name.Substring(8));
                }
                else
                {
                    values[i] = set.GetAttributeValue(XmlAttributeSet.AppNamespace, name);
                }
            }
            return new TypedArray(this, values);
        }
    }

    public class ContextWrapper : Context
    {
        private Context baseContext;

        public ContextWrapper(Context @base) { baseContext = @base; }

        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Context BaseContext => baseContext;

        /// <summary>
        /// Android throws IllegalStateException when a base context is already set; here it is
        /// replaced.
        /// </summary>
        protected virtual void AttachBaseContext(Context @base) { baseContext = @base; }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        ClearTask = 0x00008000,
        ClearWhenTaskReset = 0x00080000,
        ExcludeFromRecents = 0x00800000,
        MultipleTask = 0x08000000,
        NewTask = 0x10000000,
        NoAnimation = 0x00010000,
        NoHistory = 0x40000000,
        ReorderToFront = 0x00020000,
        SingleTop = 0x20000000,
    }

    /// <summary>An operation to perform: an explicit component or an action with data, plus categories and flags.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        private readonly List<string> categories = new List<string>();

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            ComponentType = o.ComponentType;
            Flags = o.Flags;
            categories.AddRange(o.categories);
        }

        /// <summary>The activity class of an explicit intent.</summary>
        internal Type ComponentType { get; set; }

        public virtual string Action { get; private set; }

        public virtual Android.Net.Uri Data { get; private set; }

        public virtual string DataString => Data?.ToString();

        public virtual ActivityFlags Flags { get; private set; }

        public virtual ICollection<string> Categories => categories;

        public virtual Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public virtual Intent SetClass(Context packageContext, Type type) { ComponentType = type; return this; }

        /// <summary>
        /// A List here, so a category added twice is kept twice; Android's Intent keeps its
        /// categories in a set.
        /// </summary>
        public virtual Intent AddCategory(string category) { categories.Add(category); return this; }

        public virtual Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public virtual Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }


        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Data != null) parts.Add("dat=" + Data);
            if (ComponentType != null) parts.Add("cmp=" + ComponentType.Name);
            if (Flags != 0) parts.Add("flg=" + Flags);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Neutral = -3,
        Positive = -1,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public DialogClickEventArgs(DialogButtonType which) { Which = (int)which; }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        SensorLandscape = 6,
        SensorPortrait = 7,
        FullSensor = 10,
        Locked = 14,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }
}
