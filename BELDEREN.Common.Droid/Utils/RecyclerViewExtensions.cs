using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace BELDEREN.Common.Droid.Utils
{
    /// <summary>
    /// RecyclerView adapters for files that import only the library's helpers.
    /// </summary>
    public static class RecyclerViewExtensions
    {
        #region Methods
        /// <summary>
        /// MvvmLight's adapter over list, made by bindViewHolder and createViewHolder. Where
        /// MvvmLight's helpers are imported as well, this overload is the one a two-delegate call
        /// picks (it needs no default arguments).
        /// </summary>
        public static ObservableRecyclerAdapter<TItem, THolder> GetRecyclerAdapter<TItem, THolder>(
            this IList<TItem> list,
            Action<THolder, TItem, int> bindViewHolder,
            Func<ViewGroup, int, THolder> createViewHolder)
            where THolder : RecyclerView.ViewHolder
        {
            return ExtensionsAndroid2.GetRecyclerAdapter(list, bindViewHolder, createViewHolder);
        }
        #endregion
    }
}
