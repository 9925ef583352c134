// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.CachingViewHolder (AndroidX recycler helpers):
// a RecyclerView holder that keeps the bindings made for the item it shows.
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>A view holder that keeps bindings by key, so a rebind can replace them.</summary>
    public class CachingViewHolder : RecyclerView.ViewHolder
    {
        #region Fields

        private readonly Dictionary<object, Binding> bindings = new Dictionary<object, Binding>();

        #endregion

        #region Constructor

        public CachingViewHolder(View itemView) : base(itemView)
        {
        }

        #endregion

        #region Bindings

        /// <summary>Keeps <paramref name="binding"/> under <paramref name="key"/>; one kept before under that key is detached.</summary>
        public void SaveBinding(object key, Binding binding)
        {
            if (bindings.TryGetValue(key, out var previous) && !ReferenceEquals(previous, binding))
            {
                previous.Detach();
            }

            bindings[key] = binding;
        }

        /// <summary>Detaches and forgets the binding kept under <paramref name="key"/>; returns it, or null.</summary>
        public Binding DeleteBinding(object key)
        {
            if (!bindings.TryGetValue(key, out var binding))
            {
                return null;
            }

            bindings.Remove(key);
            binding.Detach();
            return binding;
        }

        #endregion

        #region Recycling

        /// <summary>
        /// Called by <see cref="ObservableRecyclerAdapter{TItem, THolder}"/> when the RecyclerView recycles
        /// this holder (before it is reused for another item or dropped). Subclasses release there what
        /// they attached for the item.
        /// </summary>
        protected virtual void OnRecycled()
        {
        }

        internal void Recycle()
        {
            OnRecycled();
        }

        #endregion
    }
}
