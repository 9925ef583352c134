/*
 * Binds one team row of a medical list, showing team name, coach name and injury count, and makes
 * the whole row clickable.
 */
using System;
using Android.Views;
using Android.Widget;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class ItemMedicalViewHolder : BaseViewHolder
    {
        private readonly TextView teamNameTextView;
        private readonly TextView coachNameTextView;
        private readonly TextView injuredValueTextView;

        public ItemMedicalViewHolder(View itemView) : base(itemView)
        {
            teamNameTextView = itemView.FindViewById<TextView>(Resource.Id.teamNameTextView);
            coachNameTextView = itemView.FindViewById<TextView>(Resource.Id.coachNameTextView);
            injuredValueTextView = itemView.FindViewById<TextView>(Resource.Id.injuredValueTextView);
        }

        #region Public methods

        public void Update(TeamListItem teamListItem, EventHandler onClick)
        {
            teamNameTextView.Text = teamListItem.Name;
            coachNameTextView.Text = teamListItem.CoachName;
            // A missing injury count shows as 0.
            injuredValueTextView.Text = teamListItem.Injuries.GetValueOrDefault().ToString();
            // SetClick comes from BaseViewHolder and attaches onClick to the entire item view
            // rather than to one of the texts.
            SetClick(ItemView, onClick);
        }

        #endregion
    }
}
