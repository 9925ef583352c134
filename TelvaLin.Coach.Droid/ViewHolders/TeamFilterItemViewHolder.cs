/*
 * Team filter button. SetHolder stores the item, writes its text and binds the item's
 * FilterSelected to this holder's FilterSelected. The property setter restyles the button whenever
 * the binding pushes a new value. Selection state lives on the item, so restyling follows the item
 * rather than the recycled holder.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TelvaLin.Coach.Data.Domain;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Droid.ViewHolders;
using Android.Runtime;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class TeamFilterItemViewHolder : BaseViewHolder
    {
        public Button Button { get; set; }

        public TeamFilterItem Team { get; set; }

        /// <summary>
        /// Holds the last value given to FilterSelected. The getter returns it without touching the
        /// button.
        /// </summary>
        bool filterSelected = false;
        public bool FilterSelected
        {
            get => filterSelected;

            set
            {
                filterSelected = value;
                // Selected uses the selected background with black text. Unselected uses the
                // normal background with white text. Both branches set both values, so switching
                // back and forth leaves no mixed style.
                if (value) //true
                {
                    Button.Background = ItemView.Context.GetDrawable(Resource.Drawable.team_button_selected_background);
                    Button.SetTextColor(Color.Black);
                }
                else
                {
                    Button.Background = ItemView.Context.GetDrawable(Resource.Drawable.team_button_normal_background);
                    Button.SetTextColor(Color.White);
                }
            }
        }


        public TeamFilterItemViewHolder(View itemView, Context context = null) : base(itemView)
        {
            Button = itemView.FindViewById<Button>(Resource.Id.teamButton);
        }

        public void SetHolder(TeamFilterItem item)
        {
            Team = item;
            Button.Text = item.Value;

            // The binding stored for this holder is deleted before the new one is saved, so a
            // rebound holder is not left tied to its previous item.
            DeleteBinding(this);

            // An MvvmLight binding from item.FilterSelected to this.FilterSelected, one-way by
            // default. The item's value flows into the setter above and restyles the button.
            SaveBinding(this, item.SetBinding(() => item.FilterSelected, () => this.FilterSelected));
        }
    }
}
