using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Google.Android.Material.AppBar;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace BELDEREN.Common.Droid.Activities
{
    /// <summary>
    /// Base of the library's and the apps' screens: it sets its chrome (activity_base: app bar with
    /// the toolbar as action bar, content frame, loading view) as the content view, and a screen's
    /// own layout is put into the content frame by SetContentView(int).
    /// </summary>
    public class BaseActivity : AppCompatActivity
    {
        #region Constants
        /// <summary>
        /// Event name given to SetCommand for taps.
        /// </summary>
        public const string CLICK_EVENT = "Click";
        #endregion

        #region Variables
        private View loadingView;
        private Toolbar toolbar;
        private AppBarLayout appBarLayout;
        private FrameLayout contentFrame;
        #endregion

        #region Properties
        /// <summary>
        /// The chrome layout; MenuActivity adds the bottom bar to it.
        /// </summary>
        protected virtual int ChromeLayoutId => Resource.Layout.activity_base;

        /// <summary>
        /// Overlay shown while the screen loads; gone until a screen binds IsLoading to it.
        /// </summary>
        public View LoadingView => loadingView ?? (loadingView = FindViewById(Resource.Id.loading_view));

        /// <summary>
        /// The toolbar set as the support action bar.
        /// </summary>
        public Toolbar Toolbar => toolbar ?? (toolbar = FindViewById<Toolbar>(Resource.Id.toolbar));

        /// <summary>
        /// The app bar holding the toolbar; hidden on BaseActivity screens until a screen shows it.
        /// </summary>
        public AppBarLayout AppBarLayout => appBarLayout ?? (appBarLayout = FindViewById<AppBarLayout>(Resource.Id.app_bar_layout));

        private FrameLayout ContentFrame => contentFrame ?? (contentFrame = FindViewById<FrameLayout>(Resource.Id.content_frame));
        #endregion

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            base.SetContentView(ChromeLayoutId);
            SetSupportActionBar(Toolbar);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Inflates the screen's layout into the content frame, so the chrome stays around it.
        /// </summary>
        public override void SetContentView(int layoutResID)
        {
            ContentFrame.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, ContentFrame, true);
        }
        #endregion
    }
}
