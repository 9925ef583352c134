namespace BELDEREN.Common.Core.Enums
{
    /// <summary>
    /// How a navigation treats the screens already open.
    /// </summary>
    public enum NavigationStackModeEnum
    {
        /// <summary>The new screen goes on top of the open ones.</summary>
        Normal = 0,
        /// <summary>The new screen starts a fresh stack.</summary>
        New = 1,
        /// <summary>The new screen starts a stack of its own on top of the open ones.</summary>
        NewStack = 2,
        /// <summary>The new screen becomes the root; the open ones are closed.</summary>
        Root = 3
    }
}
