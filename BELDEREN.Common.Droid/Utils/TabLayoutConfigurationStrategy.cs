/*
 * Adapts a C# delegate to TabLayoutMediator's Java interface. Deriving from Java.Lang.Object gives
 * the object the Java peer that implementing the interface requires.
 */
using System;
using Google.Android.Material.Tabs;

namespace BELDEREN.Common.Droid.Utils
{
    /// <summary>
    /// TabLayoutMediator strategy that hands each tab and its position to a callback.
    /// </summary>
    public class TabLayoutConfigurationStrategy : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
    {
        #region Variables
        private readonly Action<TabLayout.Tab, int> onConfigureTab;
        #endregion

        #region Constructors
        public TabLayoutConfigurationStrategy(Action<TabLayout.Tab, int> onConfigureTab)
        {
            this.onConfigureTab = onConfigureTab;
        }
        #endregion

        #region ITabConfigurationStrategy
        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // The mediator calls this once per tab with its zero-based position. A null callback
            // leaves the tabs unconfigured instead of throwing.
            onConfigureTab?.Invoke(tab, position);
        }
        #endregion
    }
}
