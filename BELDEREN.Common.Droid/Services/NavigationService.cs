using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;

namespace BELDEREN.Common.Droid.Services
{
    /// <summary>
    /// Android navigation: each page key names an activity type (configured by the app at start).
    /// The open activities are followed through the application's lifecycle callbacks, so the
    /// current one starts the next screen, and GoBack finishes it.
    /// </summary>
    public class NavigationService : Java.Lang.Object, INavigationService, Application.IActivityLifecycleCallbacks
    {
        #region Variables
        private readonly Dictionary<string, Type> pagesByKey = new Dictionary<string, Type>();

        /// <summary>
        /// Open activities, oldest first.
        /// </summary>
        private readonly List<Activity> activities = new List<Activity>();

        private object parameter;
        #endregion

        #region Constructors
        public NavigationService(Application application)
        {
            application.RegisterActivityLifecycleCallbacks(this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The activity on top: the newest open one that is not finishing.
        /// </summary>
        public Activity CurrentActivity => activities.LastOrDefault(a => !a.IsFinishing);

        /// <summary>
        /// The page key of the current activity, or null when its type has no key.
        /// </summary>
        public string CurrentPageKey
        {
            get
            {
                var activity = CurrentActivity;
                return activity == null ? null : pagesByKey.FirstOrDefault(p => p.Value == activity.GetType()).Key;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Names the activity that NavigateTo(pageKey) opens.
        /// </summary>
        public void Configure(string pageKey, Type activityType)
        {
            pagesByKey[pageKey] = activityType;
        }

        public bool IsConfigured(string pageKey)
        {
            return pageKey != null && pagesByKey.ContainsKey(pageKey);
        }

        public void NavigateTo(string pageKey)
        {
            NavigateTo(pageKey, null, NavigationStackModeEnum.Normal);
        }

        public void NavigateTo(string pageKey, object parameter)
        {
            NavigateTo(pageKey, parameter, NavigationStackModeEnum.Normal);
        }

        public void NavigateTo(string pageKey, NavigationStackModeEnum mode)
        {
            NavigateTo(pageKey, null, mode);
        }

        /// <summary>
        /// Normal puts the screen on top; New and Root clear the task so it is the only screen;
        /// NewStack closes the screens above the first one (Home) and puts it over that one, or
        /// just goes back to the first one when it is that screen.
        /// </summary>
        public void NavigateTo(string pageKey, object parameter, NavigationStackModeEnum mode)
        {
            if (!IsConfigured(pageKey))
            {
                throw new ArgumentException("No activity is configured for the page key " + pageKey, nameof(pageKey));
            }

            var activityType = pagesByKey[pageKey];
            Context context = CurrentActivity ?? Application.Context;
            var intent = new Intent(context, activityType);

            switch (mode)
            {
                case NavigationStackModeEnum.New:
                case NavigationStackModeEnum.Root:
                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    break;
                case NavigationStackModeEnum.NewStack:
                    var root = activities.FirstOrDefault(a => !a.IsFinishing);
                    foreach (var activity in activities.Where(a => a != root && !a.IsFinishing).Reverse().ToList())
                    {
                        activity.Finish();
                    }

                    if (root != null && root.GetType() == activityType)
                    {
                        this.parameter = parameter;
                        return;
                    }

                    context = root ?? context;
                    break;
            }

            this.parameter = parameter;
            context.StartActivity(intent);
        }

        /// <summary>
        /// The parameter of the last NavigateTo, removed once taken; default(T) when none is kept
        /// or it is not a T.
        /// </summary>
        public T GetAndRemoveParameter<T>()
        {
            var value = parameter;
            parameter = null;
            return value is T typed ? typed : default;
        }

        public void GoBack()
        {
            CurrentActivity?.Finish();
        }

        /// <summary>
        /// Finishes the activities above the newest screen of pageKey; nothing when that screen is
        /// not open.
        /// </summary>
        public void MultipleGoBack(string pageKey)
        {
            if (!IsConfigured(pageKey))
            {
                return;
            }

            var open = activities.Where(a => !a.IsFinishing).ToList();
            var index = open.FindLastIndex(a => a.GetType() == pagesByKey[pageKey]);
            if (index < 0)
            {
                return;
            }

            for (var i = open.Count - 1; i > index; i--)
            {
                open[i].Finish();
            }
        }
        #endregion

        #region Activity lifecycle callbacks
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            activities.Add(activity);
        }

        public void OnActivityDestroyed(Activity activity)
        {
            activities.Remove(activity);
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }
        #endregion
    }
}
