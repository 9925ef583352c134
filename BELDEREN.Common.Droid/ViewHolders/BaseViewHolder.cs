using System;
using System.Collections.Generic;
using Android.Views;
using BELDEREN.Common.Droid.Interfaces;
using GalaSoft.MvvmLight.Helpers;

namespace BELDEREN.Common.Droid.ViewHolders
{
    /// <summary>
    /// Base of the apps' list holders: keeps the tap handler set on each view and the bindings made
    /// for the shown item, and releases both in Clean, which runs when the list recycles the holder.
    /// </summary>
    public class BaseViewHolder : CachingViewHolder, IViewHolder
    {
        #region Variables
        /// <summary>
        /// Bindings made for the shown item; Clean detaches them.
        /// </summary>
        protected List<Binding> bindings = new List<Binding>();

        private readonly Dictionary<View, EventHandler> clickHandlers = new Dictionary<View, EventHandler>();
        #endregion

        #region Constructors
        public BaseViewHolder(View itemView) : base(itemView)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Makes handler the only tap handler this holder set on view; null clears it.
        /// </summary>
        public void SetClick(View view, EventHandler handler)
        {
            if (clickHandlers.TryGetValue(view, out var previous))
            {
                view.Click -= previous;
                clickHandlers.Remove(view);
            }

            if (handler != null)
            {
                view.Click += handler;
                clickHandlers[view] = handler;
            }
        }

        /// <summary>
        /// Detaches the item's bindings and removes the tap handlers set with SetClick.
        /// </summary>
        public virtual void Clean()
        {
            foreach (var binding in bindings)
            {
                binding.Detach();
            }

            bindings.Clear();

            foreach (var click in clickHandlers)
            {
                click.Key.Click -= click.Value;
            }

            clickHandlers.Clear();
        }

        protected override void OnRecycled()
        {
            base.OnRecycled();
            Clean();
        }
        #endregion
    }
}
