// Stand-in for Android.App.Dialog of Mono.Android: a window shown over its activity until dismissed.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly Window window;
        private bool created;
        private IDialogInterfaceOnDismissListener dismissListener;
        private IDialogInterfaceOnCancelListener cancelListener;

        public Dialog(Context context) : this(context, 0) { }

        /// <summary>
        /// themeResId is ignored here; Android's Dialog applies that theme to its window.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            window = new Window(context, this);
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }

        public Window Window => window;

        public bool IsShowing { get; private set; }

        internal bool Cancelable { get; private set; } = true;

        internal string Title { get; private set; }

        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        public Activity OwnerActivity => AppRuntime.FindActivity(Context) ?? AppRuntime.Top;

        #region Content

        public virtual void SetContentView(int layoutResID) => window.SetContentView(layoutResID);

        public virtual void SetContentView(View view) => window.SetContentView(view);

        public T FindViewById<T>(int id) where T : View => window.Decor.FindViewById<T>(id);

        public View FindViewById(int id) => window.Decor.FindViewById(id);

        public virtual void SetTitle(int titleId) => Title = Context.GetString(titleId);

        public virtual void SetTitle(string title) => Title = title;

        public virtual void SetCancelable(bool flag) => Cancelable = flag;

        #endregion

        #region Lifecycle

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnStop() { }

        public virtual void OnBackPressed()
        {
            if (Cancelable) Cancel();
        }

        internal void EnsureCreated()
        {
            if (created) return;
            created = true;
            OnCreate(null);
        }

        /// <summary>Shows the dialog over its activity.</summary>
        public virtual void Show()
        {
            if (IsShowing) return;
            EnsureCreated();
            OnStart();
            IsShowing = true;
            // Android throws WindowManager.BadTokenException when there is no activity window;
            // here it is InvalidOperationException, thrown after OnStart has already run and
            // IsShowing is set.
            var owner = OwnerActivity ?? throw new InvalidOperationException("Unable to add window -- no activity is running");
            owner.Dialogs.Add(window);
            window.Decor.DispatchAttached(true);
            ShowEvent?.Invoke(this, EventArgs.Empty);
            MainThread.RequestFrame();
        }

        public virtual void Hide()
        {
            // Android keeps a hidden dialog's window attached, and a later Show just makes it
            // visible; here Show after Hide runs OnStart and attaches the window again.
            IsShowing = false;
            OwnerActivity?.Dialogs.Remove(window);
            MainThread.RequestFrame();
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            foreach (var activity in AppRuntime.Stack) activity.Dialogs.Remove(window);
            window.Decor.DispatchAttached(false);
            OnStop();
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
            MainThread.RequestFrame();
        }

        public virtual void Cancel()
        {
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public event EventHandler ShowEvent;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;

        #endregion
    }
}
