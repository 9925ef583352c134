using GalaSoft.MvvmLight.Helpers;

namespace BELDEREN.Common.Droid.Utils
{
    /// <summary>
    /// Extensions of MvvmLight's bindings.
    /// </summary>
    public static class BindingExtensions
    {
        #region Methods
        /// <summary>
        /// Makes the binding two-way: a change of the target is written back to the source.
        /// </summary>
        public static Binding<TSource, TTarget> TwoWay<TSource, TTarget>(this Binding<TSource, TTarget> binding)
        {
            return binding.ObserveTargetEvent();
        }
        #endregion
    }
}
