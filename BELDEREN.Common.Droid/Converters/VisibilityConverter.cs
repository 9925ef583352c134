/*
 * Four pure mappings to ViewStates; each returns Visible or Gone and never Invisible, so a hidden
 * view also gives up its layout space.
 */
using Android.Views;

namespace BELDEREN.Common.Droid.Converters
{
    /// <summary>
    /// Visibility from a flag or a count, for ConvertSourceToTarget; hidden views are Gone.
    /// </summary>
    public static class VisibilityConverter
    {
        #region Methods
        public static ViewStates ShowIfTrue(bool value)
        {
            return value ? ViewStates.Visible : ViewStates.Gone;
        }

        public static ViewStates HideIfTrue(bool value)
        {
            return value ? ViewStates.Gone : ViewStates.Visible;
        }

        public static ViewStates ShowIfCountIsBiggerThanZero(int count)
        {
            // A negative count counts as empty, e.g. -1 gives Gone.
            return count > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        public static ViewStates ShowIfCountIsZero(int count)
        {
            // Only exactly 0 shows the view; -1 gives Gone, like 5.
            return count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
        #endregion
    }
}
