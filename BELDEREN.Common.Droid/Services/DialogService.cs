/*
 * Turns IDialogService calls into AppCompat alert dialogs over the activity that NavigationService
 * reports as current. All four public methods funnel into Show, so error and success dialogs
 * differ only in the arguments they pass. Each dialog has one positive button.
 */
using System.Windows.Input;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using GalaSoft.MvvmLight.Ioc;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace BELDEREN.Common.Droid.Services
{
    /// <summary>
    /// Error and success messages as alert dialogs over the current activity.
    /// </summary>
    public class DialogService : IDialogService
    {
        #region Variables
        private readonly NavigationService navigationService;
        #endregion

        #region Constructors
        public DialogService(NavigationService navigationService)
        {
            this.navigationService = navigationService;
        }
        #endregion

        #region Methods
        public void ShowError(string title, string message)
        {
            Show(title, message, null, null);
        }

        public void ShowError(string title, string message, string buttonText)
        {
            Show(title, message, buttonText, null);
        }

        public void ShowSuccess(string title, string message, string buttonText)
        {
            Show(title, message, buttonText, null);
        }

        public void ShowSuccess(string title, string message, string buttonText, ICommand onButton)
        {
            Show(title, message, buttonText, onButton);
        }

        /// <summary>
        /// The button closes the dialog and then runs onButton, if any; without buttonText it shows
        /// the shared language's Ok.
        /// </summary>
        private void Show(string title, string message, string buttonText, ICommand onButton)
        {
            var activity = navigationService.CurrentActivity;
            // With no current activity, for example before any activity is created or while all
            // are finishing, the message is dropped and not queued.
            if (activity == null)
            {
                return;
            }

            // The default label is read on the calling thread, so LanguageManager<Language> must
            // be registered in SimpleIoc before a dialog without buttonText is shown.
            var text = buttonText ?? SimpleIoc.Default.GetInstance<LanguageManager<Language>>().Language.BtnLabel.Ok;
            // Building and showing the dialog must run on the UI thread; posting it here lets
            // callers raise dialogs from background work.
            activity.RunOnUiThread(() =>
            {
                // Execute is called with null and CanExecute is not consulted.
                new AlertDialog.Builder(activity)
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetPositiveButton(text, (sender, e) => onButton?.Execute(null))
                    .Show();
            });
        }
        #endregion
    }
}
