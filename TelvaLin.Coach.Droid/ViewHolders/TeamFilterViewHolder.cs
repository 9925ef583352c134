/*
 * Fills one team filter chip: the team's Value as text, a selected or normal background, and the
 * click handler passed in, attached through the base class's SetClick on the whole item.
 */
using System;
using Android.Views;
using Android.Widget;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class TeamFilterViewHolder : BaseViewHolder
    {
        private readonly TextView nameTextView;

        public TeamFilterViewHolder(View itemView) : base(itemView)
        {
            nameTextView = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
        }

        /// <summary>
        /// mainView is looked up on each call instead of being kept in a field. The background is
        /// set in both cases, so a recycled chip never keeps an old selection.
        /// </summary>
        public void Update(Team team, bool isSelected, EventHandler onClick)
        {
            LinearLayout mainView = ItemView.FindViewById<LinearLayout>(Resource.Id.mainView);
            mainView.SetBackgroundResource(isSelected ? Resource.Drawable.filter_selected_bg : Resource.Drawable.filter_normal_bg);

            nameTextView.Text = team.Value;
            SetClick(ItemView, onClick);
        }
    }
}
