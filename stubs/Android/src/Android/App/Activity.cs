// Stand-in for Android.App.Activity, Application and Result of Mono.Android; the host drives their lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    /// <summary>A screen. The host creates it for an intent and calls its lifecycle methods.</summary>
    public partial class Activity : Android.Views.ContextThemeWrapper
    {
        private Intent intent;
        private Window window;
        private string title;

        public Activity() : base(null) { }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #region Host state

        internal ActivityState State { get; set; } = ActivityState.Initialized;

        internal MenuBuilder OptionsMenu { get; set; }

        internal ActionMenuView MenuView { get; set; }

        internal Activity ResultTo { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal bool NoHistory { get; set; }

        internal bool InCreate { get; set; }

        /// <summary>Where the options menu shows: the window's top, or the support toolbar.</summary>
        internal virtual ViewGroup MenuContainer => window.Decor;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        /// <summary>Dialogs shown over this activity, bottom first.</summary>
        internal readonly List<Window> Dialogs = new List<Window>();

        internal void Attach(Application application, Intent intent)
        {
            Application = application;
            this.intent = intent;
            window = new Window(this, this);
            title = AppRuntime.LabelOf(GetType());
        }

        #endregion

        #region Context

        public Application Application { get; private set; }

        /// <summary>
        /// Returns the Application here, so an activity's base context is the process-wide object;
        /// on Android an activity's base context is a context object of its own, not the
        /// Application.
        /// </summary>
        public override Context BaseContext => Application;

        public virtual Intent Intent
        {
            get => intent;
            set => intent = value;
        }

        public virtual Window Window => window;

        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public View CurrentFocus => window?.CurrentFocus;

        public bool IsFinishing { get; internal set; }

        public virtual string Title
        {
            get => title;
            set
            {
                title = value;
                OnTitleChanged(new Java.Lang.String(value ?? string.Empty), default);
            }
        }

        public Java.Lang.ICharSequence TitleFormatted
        {
            get => new Java.Lang.String(title ?? string.Empty);
            set => Title = value?.ToString();
        }

        public void SetTitle(int titleId) => Title = GetString(titleId);

        /// <summary>
        /// Empty here; Android's Activity passes the new title on to its window from this method.
        /// </summary>
        protected virtual void OnTitleChanged(Java.Lang.ICharSequence title, Android.Graphics.Color color) { }

        #endregion

        #region Content

        public virtual void SetContentView(int layoutResID)
        {
            window.SetContentView(layoutResID);
            OnContentChanged();
        }

        public virtual void SetContentView(View view)
        {
            window.SetContentView(view);
            OnContentChanged();
        }

        public virtual void OnContentChanged() { }

        public T FindViewById<T>(int id) where T : View => window.Decor.FindViewById<T>(id);

        public View FindViewById(int id) => window.Decor.FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (MainThread.IsCurrent) action();
            else MainThread.Post(action);
        }

        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        #endregion

        #region Lifecycle

        /// <summary>
        /// A subclass that skips the base call only skips the dispatch here; Android throws
        /// SuperNotCalledException when an override of OnCreate, OnStart, OnResume, OnPause, OnStop
        /// or OnDestroy doesn't call the base method.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            AppRuntime.Dispatch(this, ActivityState.Created);
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() => AppRuntime.Dispatch(this, ActivityState.Started);

        protected virtual void OnRestart() { }

        protected virtual void OnResume() => AppRuntime.Dispatch(this, ActivityState.Resumed);

        protected virtual void OnPostResume() { }

        protected virtual void OnPause() => AppRuntime.Dispatch(this, ActivityState.Paused);

        protected virtual void OnStop() => AppRuntime.Dispatch(this, ActivityState.Stopped);

        protected virtual void OnDestroy() => AppRuntime.Dispatch(this, ActivityState.Destroyed);

        protected virtual void OnNewIntent(Intent intent) { }

        protected virtual void OnSaveInstanceState(Bundle outState) { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        /// <summary>
        /// OnPostCreate runs straight after OnCreate and before OnStart here; Android calls it
        /// after OnStart and after restoring instance state, just before OnResume.
        /// </summary>
        internal void PerformCreate(Bundle bundle) { OnCreate(bundle); OnPostCreate(bundle); }
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() { OnResume(); OnPostResume(); }
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent newIntent) => OnNewIntent(newIntent);
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        /// <summary>Called by the host when the activity's lifecycle reaches a state; fragments follow it.</summary>
        internal virtual void OnStateDispatched(ActivityState state) { }

        #endregion

        #region Navigation

        public virtual void Finish()
        {
            AppRuntime.Finish(this);
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            AppRuntime.StartActivity(this, intent, requestCode);
        }

        public virtual void StartActivityForResult(Type activityType, int requestCode)
        {
            StartActivityForResult(new Intent(this, activityType), requestCode);
        }

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
            ResultData = null;
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        #endregion

        #region Options menu

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);

        #endregion
    }

    internal enum ActivityState
    {
        Initialized = 0,
        Created = 1,
        Started = 2,
        Resumed = 3,
        Paused = 4,
        Stopped = 5,
        Destroyed = 6,
    }

    /// <summary>The app's process-wide object; the host creates the class marked [Application] first.</summary>
    public class Application : ContextWrapper
    {
        private readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() : base(null) { }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static Context Context => AppRuntime.Application;

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);

        internal IList<IActivityLifecycleCallbacks> LifecycleCallbacks => callbacks.ToList();

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}

namespace Android.Views
{
    public class ContextThemeWrapper : Android.Content.ContextWrapper
    {
        public ContextThemeWrapper(Android.Content.Context @base) : base(@base) { }

        /// <summary>
        /// themeResId is ignored here; Android's ContextThemeWrapper applies that theme to the
        /// context.
        /// </summary>
        public ContextThemeWrapper(Android.Content.Context @base, int themeResId) : base(@base) { }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
