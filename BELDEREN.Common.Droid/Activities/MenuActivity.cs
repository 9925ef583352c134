using Android.OS;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Services;
using GalaSoft.MvvmLight.Ioc;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Navigation;

namespace BELDEREN.Common.Droid.Activities
{
    /// <summary>
    /// A top-level screen: BaseActivity's chrome with the app bar shown and the bottom bar
    /// (activity_menu). The bar's items are the app's bottom_bar_menu, whose item ids are named
    /// after the page keys; tapping one opens that page, and the current screen's item is shown
    /// selected.
    /// </summary>
    public class MenuActivity : BaseActivity
    {
        #region Variables
        private BottomNavigationView bottomNavigationView;
        #endregion

        #region Properties
        protected override int ChromeLayoutId => Resource.Layout.activity_menu;

        public BottomNavigationView BottomNavigationView => bottomNavigationView ?? (bottomNavigationView = FindViewById<BottomNavigationView>(Resource.Id.bottom_navigation));

        private NavigationService NavigationService => SimpleIoc.Default.GetInstance<INavigationService>() as NavigationService;
        #endregion

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            BottomNavigationView.ItemSelected += BottomNavigationView_ItemSelected;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Checking the item does not raise ItemSelected, so it does not navigate.
            var menu = BottomNavigationView.Menu;
            for (var i = 0; i < menu.Size(); i++)
            {
                var item = menu.GetItem(i);
                if (Resources.GetResourceEntryName(item.ItemId) == NavigationService.CurrentPageKey)
                {
                    item.SetChecked(true);
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            BottomNavigationView.ItemSelected -= BottomNavigationView_ItemSelected;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the tapped item's page over Home; the current page's item does nothing.
        /// </summary>
        private void BottomNavigationView_ItemSelected(object sender, NavigationBarView.ItemSelectedEventArgs e)
        {
            var pageKey = Resources.GetResourceEntryName(e.Item.ItemId);
            if (pageKey == NavigationService.CurrentPageKey)
            {
                e.Handled = true;
                return;
            }

            NavigationService.NavigateTo(pageKey, NavigationStackModeEnum.NewStack);
            e.Handled = true;
        }
        #endregion
    }
}
