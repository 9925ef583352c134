// Stand-in for AndroidX.Activity, AndroidX.Lifecycle and AndroidX.Fragment.App (fragments, their manager, dialog fragments).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.Lifecycle
{
    public abstract class Lifecycle : Java.Lang.Object
    {
        public sealed class State : Java.Lang.Object
        {
            private State() { }
            public static State Destroyed { get; } = new State();
            public static State Initialized { get; } = new State();
            public static State Created { get; } = new State();
            public static State Started { get; } = new State();
            public static State Resumed { get; } = new State();
        }

        public abstract State CurrentState { get; }
    }

    public interface ILifecycleOwner : IJavaObject
    {
        Lifecycle Lifecycle { get; }
    }

    internal sealed class HostLifecycle : Lifecycle
    {
        private readonly Func<int> level;

        internal HostLifecycle(Func<int> level) { this.level = level; }

        public override State CurrentState
        {
            get
            {
                switch (level())
                {
                    // Level 0 gives Destroyed in this stub, also for a fragment or activity that
                    // has not been created yet, where AndroidX reports Initialized before
                    // creation.
                    case 0: return State.Destroyed;
                    case 1: return State.Created;
                    case 2: return State.Created;
                    case 3: return State.Started;
                    default: return State.Resumed;
                }
            }
        }
    }
}

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity, AndroidX.Lifecycle.ILifecycleOwner
    {
        private AndroidX.Lifecycle.Lifecycle lifecycle;

        public ComponentActivity() { }

        protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle ?? (lifecycle = new AndroidX.Lifecycle.HostLifecycle(() => FragmentManager.LevelOf(State)));
    }
}

namespace AndroidX.Fragment.App
{
    /// <summary>An activity that hosts fragments through its SupportFragmentManager.</summary>
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager fragmentManager;

        public FragmentActivity() { }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this, null));

        internal override void OnStateDispatched(ActivityState state)
        {
            base.OnStateDispatched(state);
            fragmentManager?.MoveAll();
        }
    }

    /// <summary>Adds and removes fragments and moves them through their lifecycle with their host.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity activity;
        private readonly Fragment parent;
        private readonly List<Fragment> fragments = new List<Fragment>();
        private readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            this.activity = activity;
            this.parent = parent;
        }

        internal FragmentActivity Activity => activity ?? parent?.Activity;

        /// <summary>The fragment level an activity state allows: 0 none, 1 created, 2 view created, 3 started, 4 resumed.</summary>
        internal static int LevelOf(ActivityState state)
        {
            switch (state)
            {
                case ActivityState.Created: return 1;
                case ActivityState.Started: return 3;
                case ActivityState.Resumed: return 4;
                case ActivityState.Paused: return 3;
                case ActivityState.Stopped: return 2;
                case ActivityState.Destroyed: return 0;
                default: return 0;
            }
        }

        internal int HostLevel => parent != null ? parent.Level : LevelOf(activity.State);

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal bool ExecutePendingTransactions()
        {
            var any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var transaction = pending[0];
                pending.RemoveAt(0);
                Execute(transaction);
            }
            return any;
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            MainThread.Post(() => ExecutePendingTransactions());
        }

        internal void Execute(FragmentTransaction transaction)
        {
            foreach (var op in transaction.Ops)
            {
                AddFragment(op.Fragment, 0, op.Tag, null);
            }
        }

        /// <summary>Adds a fragment now; with a container view, the fragment's view goes there (pager pages).
        /// As Android, a fragment already added throws.</summary>
        internal void AddFragment(Fragment fragment, int containerId, string tag, ViewGroup container)
        {
            if (fragments.Contains(fragment)) throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
            fragment.Manager = this;
            fragment.ContainerId = containerId;
            fragment.ContainerView = container;
            if (tag != null) fragment.Tag = tag;
            fragments.Add(fragment);
            fragment.MoveTo(HostLevel);
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (!fragments.Contains(fragment)) return;
            fragment.MoveTo(0);
            fragments.Remove(fragment);
            fragment.Manager = null;
        }

        internal void MoveAll()
        {
            var level = HostLevel;
            foreach (var fragment in fragments.ToList()) fragment.MoveTo(level);
            if (level == 0) fragments.Clear();
        }

        internal ViewGroup FindContainer(int containerId)
        {
            if (containerId == 0) return null;
            var view = parent != null ? parent.View?.FindViewById(containerId) : activity.FindViewById(containerId);
            // This stub throws a .NET ArgumentException when the container is missing, where
            // AndroidX throws a Java IllegalArgumentException.
            return view as ViewGroup ?? throw new ArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment");
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        /// <summary>A fragment to add, with its tag.</summary>
        internal sealed class Op
        {
            internal Fragment Fragment;
            internal string Tag;
        }

        private readonly FragmentManager manager;
        internal readonly List<Op> Ops = new List<Op>();
        private bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            Ops.Add(new Op { Fragment = fragment, Tag = tag });
            return this;
        }

        public int Commit()
        {
            MarkCommitted();
            manager.Enqueue(this);
            // Commit always returns 0 in this stub, where AndroidX returns the back stack entry's
            // identifier after AddToBackStack and a negative number otherwise.
            return 0;
        }

        /// <summary>Runs the transaction at once instead of queueing it on the main thread.</summary>
        public void CommitNow()
        {
            MarkCommitted();
            manager.Execute(this);
        }

        private void MarkCommitted()
        {
            if (committed) throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
        }
    }

    /// <summary>A part of an activity's UI with its own lifecycle, driven by its FragmentManager.</summary>
    public class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
    {
        private FragmentManager childManager;
        private readonly int contentLayoutId;
        private AndroidX.Lifecycle.Lifecycle lifecycle;

        public Fragment() { }

        public Fragment(int contentLayoutId) { this.contentLayoutId = contentLayoutId; }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #region Host state

        internal int Level { get; private set; }

        internal FragmentManager Manager { get; set; }

        internal int ContainerId { get; set; }

        internal ViewGroup ContainerView { get; set; }

        /// <summary>Moves the fragment up or down to a level, calling the lifecycle methods in Android's order.</summary>
        internal virtual void MoveTo(int target)
        {
            while (Level < target && Manager != null)
            {
                switch (Level)
                {
                    case 0:
                        Context = Manager.Activity;
                        OnAttach(Context);
                        OnCreate(null);
                        Level = 1;
                        break;
                    case 1:
                        CreateView();
                        Level = 2;
                        break;
                    case 2:
                        OnStart();
                        Level = 3;
                        break;
                    case 3:
                        OnResume();
                        Level = 4;
                        break;
                }
                childManager?.MoveAll();
            }
            while (Level > target)
            {
                switch (Level)
                {
                    case 4:
                        OnPause();
                        Level = 3;
                        break;
                    case 3:
                        OnStop();
                        Level = 2;
                        break;
                    case 2:
                        childManager?.MoveAll();
                        DestroyView();
                        Level = 1;
                        break;
                    case 1:
                        Level = 0;
                        childManager?.MoveAll();
                        OnDestroy();
                        OnDetach();
                        Context = null;
                        break;
                }
                childManager?.MoveAll();
            }
        }

        internal virtual void CreateView()
        {
            var container = ContainerView ?? Manager.FindContainer(ContainerId);
            var view = OnCreateView(LayoutInflater, container, null);
            View = view;
            if (view != null)
            {
                if (container != null && view.Parent == null) container.AddView(view);
                OnViewCreated(view, null);
            }
            OnActivityCreated(null);
        }

        internal virtual void DestroyView()
        {
            OnDestroyView();
            if (View?.ParentGroup != null) View.ParentGroup.RemoveView(View);
            View = null;
        }

        #endregion

        #region Context

        public Context Context { get; private set; }

        public FragmentActivity Activity => Manager?.Activity;

        public Resources Resources => (Context ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to a context.")).Resources;

        public View View { get; internal set; }

        public string Tag { get; internal set; }

        public int Id => ContainerId;

        public bool IsAdded => Manager != null && Level > 0;

        public bool IsVisible => IsAdded && View != null && View.IsShown;

        public FragmentManager FragmentManager => Manager;

        public FragmentManager ChildFragmentManager => childManager ?? (childManager = new FragmentManager(null, this));

        public virtual LayoutInflater LayoutInflater => Android.Views.LayoutInflater.From(Context);

        public AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle ?? (lifecycle = new AndroidX.Lifecycle.HostLifecycle(() => Level));

        public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to a context.");

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public void StartActivity(Intent intent) => RequireContext().StartActivity(intent);

        #endregion

        #region Lifecycle

        public virtual void OnAttach(Context context) { }

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return contentLayoutId != 0 ? inflater.Inflate(contentLayoutId, container, false) : null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }

        public virtual void OnActivityCreated(Bundle savedInstanceState) { }

        public virtual void OnStart() { }

        public virtual void OnResume() { }

        public virtual void OnPause() { }

        public virtual void OnStop() { }

        public virtual void OnDestroyView() { }

        public virtual void OnDestroy() { }

        public virtual void OnDetach() { }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        #endregion
    }

    /// <summary>A fragment that shows its view in a dialog over the activity.</summary>
    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0;

        private bool dismissed;
        private bool cancelable = true;

        public DialogFragment() { }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }

        public int Theme { get; private set; }

        public int Style { get; private set; }

        public bool ShowsDialog { get; set; } = true;

        public bool Cancelable
        {
            get => cancelable;
            set
            {
                cancelable = value;
                Dialog?.SetCancelable(value);
            }
        }

        public virtual void SetStyle(int style, int theme)
        {
            // Style and theme are stored as given here, where AndroidX switches to the panel theme
            // for the no-frame and no-input styles and keeps the earlier theme when theme is 0.
            Style = style;
            Theme = theme;
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext(), Theme);

        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        /// <summary>Shows the dialog at once: the fragment is added before this returns.</summary>
        public virtual void ShowNow(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).CommitNow();
        }

        /// <summary>Closes the dialog: OnDismiss, then the fragment is removed (OnDestroyView, OnDestroy).</summary>
        public virtual void Dismiss() => DismissInternal();

        private void DismissInternal()
        {
            if (dismissed) return;
            dismissed = true;
            if (Dialog != null && Dialog.IsShowing) Dialog.Dismiss();
            else OnDismiss(Dialog);
            // Removal happens at once in this stub, where AndroidX removes a dismissed dialog
            // fragment through a committed transaction that runs later.
            Manager?.RemoveFragment(this);
        }

        public virtual void OnCancel(IDialogInterface dialog) { }

        public virtual void OnDismiss(IDialogInterface dialog) { }

        internal override void CreateView()
        {
            if (!ShowsDialog)
            {
                base.CreateView();
                return;
            }
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.DismissEvent += (s, e) =>
            {
                OnDismiss(Dialog);
                if (!dismissed)
                {
                    dismissed = true;
                    Manager?.RemoveFragment(this);
                }
            };
            Dialog.EnsureCreated();
            var view = OnCreateView(LayoutInflater, null, null);
            View = view;
            if (view != null)
            {
                if (view.Parent == null) Dialog.SetContentView(view);
                OnViewCreated(view, null);
            }
            OnActivityCreated(null);
        }

        internal override void MoveTo(int target)
        {
            var before = Level;
            base.MoveTo(target);
            if (!ShowsDialog || Dialog == null) return;
            if (before < 3 && Level >= 3 && !dismissed) Dialog.Show();
        }

        internal override void DestroyView()
        {
            var dialog = Dialog;
            base.DestroyView();
            if (dialog != null && dialog.IsShowing)
            {
                dismissed = true;
                dialog.Dismiss();
            }
        }

        public override LayoutInflater LayoutInflater => Android.Views.LayoutInflater.From(Dialog?.Context ?? Context);
    }

}
