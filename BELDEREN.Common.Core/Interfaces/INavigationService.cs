using BELDEREN.Common.Core.Enums;

namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// Moves between screens named by page keys; a parameter passed to NavigateTo is kept until
    /// the target screen's view model takes it with GetAndRemoveParameter.
    /// </summary>
    public interface INavigationService
    {
        void NavigateTo(string pageKey);

        void NavigateTo(string pageKey, object parameter);

        void NavigateTo(string pageKey, NavigationStackModeEnum mode);

        void NavigateTo(string pageKey, object parameter, NavigationStackModeEnum mode);

        /// <summary>
        /// The parameter of the last NavigateTo, removed once taken; default(T) when none is kept.
        /// </summary>
        T GetAndRemoveParameter<T>();

        void GoBack();

        /// <summary>
        /// Goes back until the screen of pageKey is on top.
        /// </summary>
        void MultipleGoBack(string pageKey);
    }
}
