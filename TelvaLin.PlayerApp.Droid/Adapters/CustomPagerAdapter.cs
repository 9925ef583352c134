namespace TelvaLin.PlayerApp.Droid.Adapters
{
    using System.Collections.Generic;
    using AndroidX.Fragment.App;
    using AndroidX.Lifecycle;
    using AndroidX.ViewPager2.Adapter;

    /// <summary>
    /// Pages over a fixed list of fragments supplied by the caller.
    /// </summary>
    public class CustomPagerAdapter : FragmentStateAdapter
    {
        private List<Fragment> fragments;

        public CustomPagerAdapter(FragmentManager fragmentManager, Lifecycle lifecycle, List<Fragment> fragments) : base(fragmentManager, lifecycle)
        {
            this.fragments = fragments;
        }

        /// <summary>
        /// A null fragment list gives an empty pager instead of throwing.
        /// </summary>
        public override int ItemCount => this.fragments?.Count ?? 0;

        public override Fragment CreateFragment(int position)
        {
            // Returns the same instance each time rather than a new one; position must lie within
            // the list.
            return this.fragments[position];
        }
    }
}
