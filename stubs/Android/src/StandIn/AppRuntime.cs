// Stand-in for the Android activity manager (the host's part): the app's activities, their lifecycle, intents and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.StandIn
{
    /// <summary>
    /// Starts the app and its activities as Android's activity manager does: one task, a stack of
    /// activities, the lifecycle calls in Android's order, intent flags, implicit VIEW intents
    /// resolved through [IntentFilter], dialogs over the top activity, and a layout pass per frame.
    /// Everything here runs on the main thread.
    /// </summary>
    internal static class AppRuntime
    {
        private static Assembly appAssembly;
        private static List<Type> activityTypes = new List<Type>();

        internal static Application Application { get; private set; }

        /// <summary>
        /// Until Launch runs, the package name is this fixed value; Launch then uses the app
        /// assembly's name in lower case, while Android reads the package from the app's manifest.
        /// </summary>
        internal static string PackageName { get; private set; } = "com.standin.app";

        internal static readonly List<Activity> Stack = new List<Activity>();

        internal static string LastToast { get; private set; }

        /// <summary>The last intent another app on the device took (kept until the next screen print).</summary>
        internal static string External { get; set; }

        /// <summary>True while the browser (a Custom Tab) is in front of the app.</summary>
        internal static bool BrowserInFront { get; set; }

        static AppRuntime()
        {
            MainThread.Frame = Frame;
        }

        internal static Activity Top => Stack.LastOrDefault(a => a.State != ActivityState.Destroyed);

        #region Start

        /// <summary>Creates the app's [Application] class and starts its MainLauncher activity.</summary>
        internal static void Launch(Assembly app)
        {
            appAssembly = app;
            PackageName = app.GetName().Name.ToLowerInvariant();
            var assemblies = new List<Assembly> { app };
            foreach (var reference in app.GetReferencedAssemblies())
            {
                try
                {
                    var loaded = Assembly.Load(reference);
                    if (loaded.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android")) assemblies.Add(loaded);
                }
                catch (Exception)
                {
                    // A reference that cannot load has no activities to offer.
                }
            }
            foreach (var assembly in assemblies)
            {
                // Runs the module initializers that register the Resource classes.
                RuntimeHelpers.RunModuleConstructor(assembly.ManifestModule.ModuleHandle);
            }
            activityTypes = assemblies.SelectMany(SafeTypes)
                .Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ActivityAttribute>() != null)
                .ToList();

            var applicationType = SafeTypes(app).FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
                ?? typeof(Application);
            Application = CreateApplication(applicationType);
            Application.OnCreate();

            var launcher = activityTypes.FirstOrDefault(t => t.Assembly == app && t.GetCustomAttribute<ActivityAttribute>().MainLauncher)
                ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + app.GetName().Name);
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            intent.SetClass(Application, launcher);
            intent.AddFlags(ActivityFlags.NewTask);
            Start(launcher, intent, null, -1);
        }

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static Application CreateApplication(Type type)
        {
            var handleCtor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
            if (handleCtor != null) return (Application)handleCtor.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer });
            return (Application)Activator.CreateInstance(type, true);
        }

        internal static string LabelOf(Type activityType)
        {
            var label = activityType.GetCustomAttribute<ActivityAttribute>()?.Label
                ?? Application?.GetType().GetCustomAttribute<ApplicationAttribute>()?.Label
                ?? appAssembly?.GetCustomAttribute<ApplicationAttribute>()?.Label;
            return label == null ? string.Empty : ResourceStore.Text(label) ?? label;
        }

        #endregion

        #region Intents

        /// <summary>Resolves the intent now (throwing when nothing handles it) and starts the activity on the next message.</summary>
        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            var type = Resolve(intent, false);
            if (type == null)
            {
                var scheme = intent.Data?.Scheme;
                if (intent.Action == Intent.ActionView && (scheme == "http" || scheme == "https"))
                {
                    Browser.Open(intent.DataString);
                    return;
                }
                // No other app is ever started here: the intent is only recorded in External,
                // while Android would start the matching app or, when none is installed, throw
                // ActivityNotFoundException.
                if (intent.Action != null && intent.Action != Intent.ActionMain && (intent.Data != null || intent.Action == Intent.ActionSend))
                {
                    // Another app on the device (dialer, mail, share sheet) takes the intent.
                    External = intent.ToString();
                    return;
                }
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
            var caller = FindActivity(from);
            var copy = new Intent(intent);
            MainThread.Post(() => Start(type, copy, caller, requestCode));
        }

        internal static Activity FindActivity(Context context)
        {
            while (context != null)
            {
                if (context is Activity activity) return activity;
                context = (context as ContextWrapper)?.BaseContext;
            }
            return null;
        }

        /// <summary>The activity class for an intent: its component, or the [IntentFilter] matching action, scheme and host.</summary>
        internal static Type Resolve(Intent intent, bool fromBrowser)
        {
            if (intent.ComponentType != null) return intent.ComponentType;
            if (intent.Action == null) return null;
            // Only the app's own [Activity] classes are searched, while Android matches implicit
            // intents against every installed app and shows a chooser when more than one fits.
            foreach (var type in activityTypes)
            {
                foreach (var filter in type.GetCustomAttributes<IntentFilterAttribute>())
                {
                    if (filter.Actions == null || !filter.Actions.Contains(intent.Action)) continue;
                    var categories = filter.Categories ?? new string[0];
                    if (!categories.Contains(Intent.CategoryDefault)) continue;
                    if (fromBrowser && !categories.Contains(Intent.CategoryBrowsable)) continue;
                    if (intent.Categories.Any(c => !categories.Contains(c))) continue;
                    var schemes = (filter.DataSchemes ?? new string[0]).Concat(filter.DataScheme == null ? new string[0] : new[] { filter.DataScheme }).ToList();
                    var hosts = (filter.DataHosts ?? new string[0]).Concat(filter.DataHost == null ? new string[0] : new[] { filter.DataHost }).ToList();
                    // The intent's MIME type is never compared with the filter here, while
                    // Android's intent filter matching also checks it.
                    var data = intent.Data;
                    if (data == null)
                    {
                        if (schemes.Count == 0) return type;
                        continue;
                    }
                    if (schemes.Count == 0 || !schemes.Contains(data.Scheme, StringComparer.Ordinal)) continue;
                    // Hosts compare without regard to case here, while Android matches the host
                    // case-sensitively.
                    if (hosts.Count > 0 && !hosts.Contains(data.Host, StringComparer.OrdinalIgnoreCase)) continue;
                    if (filter.DataPathPrefix != null && !(data.Path ?? string.Empty).StartsWith(filter.DataPathPrefix, StringComparison.Ordinal)) continue;
                    if (filter.DataPath != null && data.Path != filter.DataPath) continue;
                    return type;
                }
            }
            return null;
        }

        /// <summary>A URL the browser was sent to with a scheme it does not handle: a VIEW intent for the app.</summary>
        internal static bool DeliverFromBrowser(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)).AddCategory(Intent.CategoryBrowsable);
            var type = Resolve(intent, true);
            if (type == null) return false;
            BrowserInFront = false;
            intent.AddFlags(ActivityFlags.NewTask);
            Start(type, intent, null, -1);
            return true;
        }

        #endregion

        #region Lifecycle

        private static void Step(Activity activity, Action step)
        {
            // An exception from a lifecycle method is only reported and the sequence goes on,
            // while on Android an uncaught exception on the main thread ends the process.
            try
            {
                step();
            }
            catch (Exception e)
            {
                MainThread.Report(new ActivityException(activity, e));
            }
        }

        internal static void Dispatch(Activity activity, ActivityState state)
        {
            activity.State = state;
            activity.OnStateDispatched(state);
            if (Application == null) return;
            foreach (var callback in Application.LifecycleCallbacks)
            {
                switch (state)
                {
                    // The saved state passed to OnActivityCreated is always null here, and
                    // PerformCreate also always gets null, so no activity is ever recreated from a
                    // saved Bundle as Android does.
                    case ActivityState.Created: callback.OnActivityCreated(activity, null); break;
                    case ActivityState.Started: callback.OnActivityStarted(activity); break;
                    case ActivityState.Resumed: callback.OnActivityResumed(activity); break;
                    case ActivityState.Paused: callback.OnActivityPaused(activity); break;
                    case ActivityState.Stopped: callback.OnActivityStopped(activity); break;
                    case ActivityState.Destroyed: callback.OnActivityDestroyed(activity); break;
                }
            }
        }

        private static void Start(Type type, Intent intent, Activity caller, int requestCode)
        {
            var flags = intent.Flags;
            var attribute = type.GetCustomAttribute<ActivityAttribute>() ?? new ActivityAttribute();
            var singleTop = (flags & ActivityFlags.SingleTop) != 0 || attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTop;
            var existing = Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing && a.State != ActivityState.Destroyed);

            if (existing != null && ((flags & ActivityFlags.ClearTop) != 0 || attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTask))
            {
                foreach (var above in Stack.Skip(Stack.IndexOf(existing) + 1).Reverse().ToList()) Destroy(above);
                if (singleTop || attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTask)
                {
                    BringBack(existing, intent);
                    return;
                }
                Destroy(existing);
            }
            else if (existing != null && singleTop && existing == Top)
            {
                BringBack(existing, intent);
                return;
            }

            var clear = (flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0
                ? Stack.Where(a => a.State != ActivityState.Destroyed).ToList()
                : new List<Activity>();
            var previous = Top;
            if (previous != null && previous.State == ActivityState.Resumed) Step(previous, previous.PerformPause);

            Activity activity;
            // An activity whose constructor throws is only reported and the previous activity is
            // resumed, while on Android that exception crashes the app's process.
            try
            {
                activity = (Activity)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                MainThread.Report(new ActivityException(type, e.InnerException));
                if (previous != null && previous.State == ActivityState.Paused) Step(previous, previous.PerformResume);
                return;
            }
            catch (Exception e)
            {
                MainThread.Report(e);
                if (previous != null && previous.State == ActivityState.Paused) Step(previous, previous.PerformResume);
                return;
            }
            activity.Attach(Application, intent);
            activity.NoHistory = (flags & ActivityFlags.NoHistory) != 0 || attribute.NoHistory;
            if (requestCode >= 0)
            {
                activity.ResultTo = caller;
                activity.RequestCode = requestCode;
            }
            Stack.Add(activity);

            activity.InCreate = true;
            Step(activity, () => activity.PerformCreate(null));
            activity.InCreate = false;
            if (activity.IsFinishing)
            {
                // finish() inside onCreate: Android goes straight to onDestroy.
                Step(activity, activity.PerformDestroy);
                activity.State = ActivityState.Destroyed;
                Stack.Remove(activity);
                DeliverResult(activity);
                ResumeTop();
                MainThread.RequestFrame();
                return;
            }
            Step(activity, activity.PerformStart);
            Step(activity, activity.PerformResume);
            CreateOptionsMenu(activity);

            if (previous != null && previous != activity)
            {
                if (previous.State != ActivityState.Stopped && previous.State != ActivityState.Destroyed) Step(previous, previous.PerformStop);
                if (previous.NoHistory || previous.IsFinishing) Destroy(previous);
            }
            foreach (var old in clear) Destroy(old);
            MainThread.RequestFrame();
        }

        private static void BringBack(Activity existing, Intent intent)
        {
            if (existing.State == ActivityState.Resumed) Step(existing, existing.PerformPause);
            Step(existing, () => existing.PerformNewIntent(intent));
            ResumeTop();
            MainThread.RequestFrame();
        }

        /// <summary>Brings the top activity back to resumed (onRestart, onStart, onResume as needed).</summary>
        internal static void ResumeTop()
        {
            if (BrowserInFront) return;
            var top = Top;
            if (top == null) return;
            if (top.State == ActivityState.Stopped)
            {
                Step(top, top.PerformRestart);
                Step(top, top.PerformStart);
            }
            if (top.State == ActivityState.Started || top.State == ActivityState.Paused || top.State == ActivityState.Stopped)
            {
                Step(top, top.PerformResume);
            }
        }

        /// <summary>Puts the top activity behind the browser (onPause, onStop).</summary>
        internal static void StopTop()
        {
            var top = Top;
            if (top == null) return;
            if (top.State == ActivityState.Resumed) Step(top, top.PerformPause);
            if (top.State == ActivityState.Paused || top.State == ActivityState.Started) Step(top, top.PerformStop);
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            // finish() inside onCreate is handled when onCreate returns.
            if (activity.InCreate) return;
            MainThread.Post(() => Remove(activity));
        }

        private static void Remove(Activity activity)
        {
            if (activity.State == ActivityState.Destroyed || !Stack.Contains(activity)) return;
            var wasTop = activity == Top;
            if (wasTop && activity.State == ActivityState.Resumed) Step(activity, activity.PerformPause);
            Stack.Remove(activity);
            // The result reaches the caller before ResumeTop restarts it, so a stopped caller gets
            // OnActivityResult ahead of onRestart and onStart, while Android calls it after
            // onStart, just before onResume.
            DeliverResult(activity);
            if (wasTop) ResumeTop();
            Destroy(activity);
            MainThread.RequestFrame();
        }

        private static void DeliverResult(Activity activity)
        {
            var to = activity.ResultTo;
            if (to == null || to.State == ActivityState.Destroyed) return;
            Step(to, () => to.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData));
        }

        private static void Destroy(Activity activity)
        {
            if (activity.State == ActivityState.Destroyed) return;
            activity.IsFinishing = true;
            foreach (var dialog in activity.Dialogs.ToList())
            {
                (dialog.Owner as Dialog)?.Dismiss();
            }
            if (activity.State == ActivityState.Resumed) Step(activity, activity.PerformPause);
            if (activity.State == ActivityState.Started || activity.State == ActivityState.Paused) Step(activity, activity.PerformStop);
            Step(activity, activity.PerformDestroy);
            activity.State = ActivityState.Destroyed;
            Stack.Remove(activity);
        }

        #endregion

        #region Menu, back, dialogs, toasts

        internal static void CreateOptionsMenu(Activity activity)
        {
            if (activity.State == ActivityState.Destroyed) return;
            var menu = new MenuBuilder(activity);
            var show = false;
            Step(activity, () => show = activity.OnCreateOptionsMenu(menu));
            if (show) Step(activity, () => show = activity.OnPrepareOptionsMenu(menu));
            activity.OptionsMenu = menu;
            var container = activity.MenuContainer;
            if (activity.MenuView == null) activity.MenuView = new ActionMenuView(activity);
            if (activity.MenuView.ParentGroup != container)
            {
                activity.MenuView.ParentGroup?.RemoveView(activity.MenuView);
                if (container == activity.Window.Decor) container.AddView(activity.MenuView, 0);
                else container?.AddView(activity.MenuView);
            }
            menu.Changed = () => activity.MenuView.Rebuild(show ? menu : new MenuBuilder(activity));
            menu.Changed();
        }

        /// <summary>The back key: the top dialog first, then the fragment back stack or the activity.</summary>
        internal static void Back()
        {
            if (BrowserInFront)
            {
                BrowserInFront = false;
                Browser.Close();
                ResumeTop();
                MainThread.RequestFrame();
                return;
            }
            var top = Top;
            if (top == null) return;
            var dialog = top.Dialogs.LastOrDefault();
            if (dialog?.Owner is Dialog d)
            {
                Step(top, d.OnBackPressed);
                return;
            }
            Step(top, top.OnBackPressed);
        }

        internal static void ShowToast(string text)
        {
            // A toast only replaces the kept text and nothing is shown or timed, while Android
            // queues toasts and shows each one for its duration.
            LastToast = text;
        }

        internal static string TakeToast()
        {
            var text = LastToast;
            LastToast = null;
            return text;
        }

        #endregion

        #region Frames

        /// <summary>The layout pass: lists and pagers of the visible windows bind what they show.</summary>
        private static void Frame()
        {
            var top = Top;
            if (top == null || BrowserInFront) return;
            Visit(top.Window.Decor);
            foreach (var dialog in top.Dialogs.ToList()) Visit(dialog.Decor);
        }

        private static void Visit(View view)
        {
            if (view.Visibility == ViewStates.Gone) return;
            try
            {
                view.OnFrame();
            }
            catch (Exception e)
            {
                MainThread.Report(e);
            }
            if (view is ViewGroup group)
            {
                foreach (var child in group.Children.ToArray()) Visit(child);
            }
        }

        #endregion
    }

    /// <summary>An exception thrown by an activity's lifecycle method.</summary>
    internal sealed class ActivityException : Exception
    {
        internal ActivityException(Activity activity, Exception inner) : this(activity.GetType(), inner)
        {
        }

        internal ActivityException(Type activity, Exception inner)
            : base(activity.Name + ": " + inner.GetType().Name + ": " + inner.Message, inner)
        {
        }
    }
}
