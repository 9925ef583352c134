using System.Windows.Input;

namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// Shows message dialogs: title first, then the message.
    /// </summary>
    public interface IDialogService
    {
        void ShowError(string title, string message);

        /// <summary>
        /// An error dialog whose button shows buttonText (the default button text when null).
        /// </summary>
        void ShowError(string title, string message, string buttonText);

        void ShowSuccess(string title, string message, string buttonText);

        /// <summary>
        /// A success dialog whose button runs onButton after closing it.
        /// </summary>
        void ShowSuccess(string title, string message, string buttonText, ICommand onButton);
    }
}
