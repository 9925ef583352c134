/*
 * Shows one section of players who share a position group: a coloured title and a nested
 * RecyclerView of PlayerAvailabilityViewHolder cells. Update takes the title and colour from the
 * first TeamStatus. It then sets a new adapter built by the GetRecyclerAdapter extension, which
 * calls CreateViewHolder to inflate cells and BindViewHolder to fill them.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class PlayerSectionViewHolder: BaseViewHolder
    {
        private readonly TextView titleTextView;
        private readonly RecyclerView recyclerView;

        public PlayerSectionViewHolder(View itemView) : base(itemView)
        {
            titleTextView = itemView.FindViewById<TextView>(Resource.Id.titleTextView);
            recyclerView = itemView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
        }

        /// <summary>
        /// The list must not be empty, because teamStatuses[0] throws on an empty list. The title
        /// and colour reflect only the first item. A new adapter is set on every bind, replacing
        /// the one left by the section this holder showed before.
        /// </summary>
        public void Update(IList<TeamStatus> teamStatuses)
        {
            titleTextView.Text = teamStatuses[0].GroupPosition;
            titleTextView.SetTextColor(new Color(GetColorForPosition((PlayerFieldPositionEnum) teamStatuses[0].Position)));

            recyclerView.SetAdapter(teamStatuses.GetRecyclerAdapter<TeamStatus, PlayerAvailabilityViewHolder>(
                BindViewHolder, CreateViewHolder));
        }

        private void BindViewHolder(PlayerAvailabilityViewHolder viewHolder, TeamStatus teamStatus, int index)
        {
            viewHolder.Update(teamStatus);
        }

        /// <summary>
        /// Inflates with attachToRoot false, because the RecyclerView attaches the cell itself.
        /// </summary>
        private PlayerAvailabilityViewHolder CreateViewHolder(ViewGroup viewGroup, int index)
        {
            return new PlayerAvailabilityViewHolder(LayoutInflater.From(ItemView.Context).Inflate(
                    Resource.Layout.item_view_player_availability, viewGroup, false));
        }

        /// <summary>
        /// Uses the same position groups as the tag colours in MedicalPlayersViewHolder: teal_900,
        /// FFBF00, DarkCyan and red_text. An unmatched position falls back to Jet here instead of
        /// BABABA.
        /// </summary>
        private int GetColorForPosition(PlayerFieldPositionEnum playerFieldPositionEnum)
        {
            switch (playerFieldPositionEnum)
            {
                case PlayerFieldPositionEnum.GoalKeeper:
                  return ContextCompat.GetColor(ItemView.Context, Resource.Color.teal_900);
                case PlayerFieldPositionEnum.LeftWinger:
                case PlayerFieldPositionEnum.CentralDefense:
                case PlayerFieldPositionEnum.Fullback:
                case PlayerFieldPositionEnum.RightWinger:
                    return ContextCompat.GetColor(ItemView.Context, Resource.Color.FFBF00);
                case PlayerFieldPositionEnum.LeftDefensiveMidfielder:
                case PlayerFieldPositionEnum.MiddleDefensiveMidfielder:
                case PlayerFieldPositionEnum.RightDefensiveMidfielder:
                case PlayerFieldPositionEnum.Striker:
                    return ContextCompat.GetColor(ItemView.Context, Resource.Color.DarkCyan);
                case PlayerFieldPositionEnum.LeftOutsideMidfielder:
                case PlayerFieldPositionEnum.MiddleOutsideMidfielder:
                case PlayerFieldPositionEnum.RightOutsideMidfielder:
                case PlayerFieldPositionEnum.Forward:
                    return ContextCompat.GetColor(ItemView.Context, Resource.Color.red_text);
                default:
                    return ContextCompat.GetColor(ItemView.Context, Resource.Color.Jet);
            }
        }
    }
}
