/*
 * Fills one row of a medical player list from a TeamStatusPlayer: a round photo or placeholder
 * face, the group position as a coloured tag, a state marker with its label, and counts of
 * injuries and injured days. Update is the only entry point. It casts the raw Position and State
 * to enums and passes them to SetPositionDrawable and SetStatusInfo. Both of those resolve colour
 * resources through ItemView.Context, and SetStatusInfo also uses GetCircleDrawable. The
 * constructor looks up the child views once, and each later Update rewrites them.
 */
using Android.Views;
using Android.Widget;
using FFImageLoading.Transformations;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Enums;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.ViewHolders;
using Android.Content;
using AndroidX.Core.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    /// <summary>
    /// Row holder for a player in the medical list. It keeps references to the row's views so that
    /// rebinding a recycled row needs no further lookups.
    /// </summary>
    public class MedicalPlayersViewHolder : BaseViewHolder
    {
        /// <summary>
        /// Gets a circle transformation once, in the constructor, so every image loaded into it
        /// later is cropped round.
        /// </summary>
        private readonly BELDEREN.Common.Droid.Widgets.BindableImageView photoImageView;
        private readonly TextView nameTextView;
        private readonly TextView positionTextView;
        private readonly TextView injuriesTextView;
        private readonly TextView injuredDaysTextView;
        private readonly TextView stateLabelTextView;
        /// <summary>
        /// Shows the player's state only through its background, which SetStatusInfo replaces on
        /// each bind.
        /// </summary>
        private readonly View stateView;

        /// <summary>
        /// The inflated layout must contain every id looked up here. FindViewById returns null for
        /// a missing id, and the Transformation assignment below would then fail.
        /// </summary>
        public MedicalPlayersViewHolder(View itemView) : base(itemView)
        {
            photoImageView = itemView.FindViewById<BELDEREN.Common.Droid.Widgets.BindableImageView>(Resource.Id.photoImageView);
            photoImageView.Transformation = new CircleTransformation();
            nameTextView = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
            positionTextView = itemView.FindViewById<TextView>(Resource.Id.positionTextView);
            injuriesTextView = itemView.FindViewById<TextView>(Resource.Id.injuriesTextView);
            injuredDaysTextView = itemView.FindViewById<TextView>(Resource.Id.injuredDaysTextView);
            stateLabelTextView = itemView.FindViewById<TextView>(Resource.Id.stateLabelTextView);
            stateView = itemView.FindViewById<View>(Resource.Id.stateView);
        }

        /// <summary>
        /// Rebinds every field from the given player. The text, position tag and state marker are
        /// rewritten on each call, so none of them carries over from an earlier player in a
        /// recycled row.
        /// </summary>
        public void Update(TeamStatusPlayer teamStatusPlayer)
        {
            // The photo is loaded only when the player has a Photo with a non-blank Token. The
            // token is turned into a URL by the IDataService held in the SimpleIoc container,
            // which is fetched on each bind.
            if (teamStatusPlayer.Photo != null && !string.IsNullOrWhiteSpace(teamStatusPlayer.Photo.Token))
            {
                string imageUrl = SimpleIoc.Default.GetInstance<IDataService>().GetFileFromToken(teamStatusPlayer.Photo.Token);
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    photoImageView.ImageUrl = imageUrl;
                }
            }
            else
            {
                // Without a photo token, the ic_face placeholder is shown, tinted with the BABABA
                // colour resource.
                photoImageView.Image = "ic_face";
                photoImageView.ImageTint = Resource.Color.BABABA;
            }

            // Position is stored as a number and cast here. A value that matches no case falls to
            // the default branch of SetPositionDrawable: BABABA text and no tag background.
            SetPositionDrawable((PlayerFieldPositionEnum) teamStatusPlayer.Position);

            // State is cast the same way. Unmatched values get a BABABA circle and the label "-".
            SetStatusInfo((PlayerStateEnum) teamStatusPlayer.State);

            positionTextView.Text = teamStatusPlayer.GroupPosition;
            // A null, empty or whitespace-only name is shown as "-".
            nameTextView.Text = string.IsNullOrWhiteSpace(teamStatusPlayer.Name) ? "-" : teamStatusPlayer.Name;
            // Each count is shown after a localized label and ": ". For example, TimesInjured 3
            // gives "<label>: 3".
            injuriesTextView.Text = ItemView.Context.GetString(Resource.String.string009) + ": " + teamStatusPlayer.TimesInjured.ToString();
            injuredDaysTextView.Text = ItemView.Context.GetString(Resource.String.string003) + ": " + teamStatusPlayer.DaysInjured.ToString();
        }

        /// <summary>
        /// Chooses the marker and its label in the same switch so the two always match. Injured,
        /// InRehabilition and Rested get filled circles in red, FFBF00 and DarkCyan. Sick and
        /// Suspended get the ic_dropper and ic_hand icons. Any other state gets a BABABA circle and
        /// "-".
        /// </summary>
        private void SetStatusInfo(PlayerStateEnum playerStatusEnum)
        {
            Context context = ItemView.Context;
            string stateLabel;
            Drawable drawable;
            switch (playerStatusEnum)
            {
                case PlayerStateEnum.Injured:
                    drawable = GetCircleDrawable(Resource.Color.red);
                    stateLabel = context.GetString(Resource.String.string008);
                    break;
                case PlayerStateEnum.InRehabilition:
                    drawable = GetCircleDrawable(Resource.Color.FFBF00);
                    stateLabel = context.GetString(Resource.String.string007);
                    break;
                case PlayerStateEnum.Sick:
                    drawable = ContextCompat.GetDrawable(ItemView.Context, Resource.Drawable.ic_dropper);
                    stateLabel = context.GetString(Resource.String.string006);
                    break;
                case PlayerStateEnum.Suspended:
                    drawable = ContextCompat.GetDrawable(ItemView.Context, Resource.Drawable.ic_hand);
                    stateLabel = context.GetString(Resource.String.string002);
                    break;
                case PlayerStateEnum.Rested:
                    drawable = GetCircleDrawable(Resource.Color.DarkCyan);
                    stateLabel = context.GetString(Resource.String.string004);
                    break;
                default:
                    drawable = GetCircleDrawable(Resource.Color.BABABA);
                    stateLabel = "-";
                    break;
            }

            // The background is assigned on every call, so the previous row's marker is always
            // replaced.
            stateView.Background = drawable;
            stateLabelTextView.Text = stateLabel;
        }

        /// <summary>
        /// Sets the position label's text colour and tag background from the field position.
        /// GoalKeeper gets the goalkeeper tag in teal_900. LeftWinger, CentralDefense, Fullback and
        /// RightWinger share the driblador tag in FFBF00. The defensive midfielders and Striker
        /// share the speed tag in DarkCyan. The outside midfielders and Forward share the goal tag
        /// in red_text.
        /// </summary>
        private void SetPositionDrawable(PlayerFieldPositionEnum playerFieldPositionEnum)
        {
            int backgroundResourceId;
            int colorResourceId;
            switch (playerFieldPositionEnum)
            {
                case PlayerFieldPositionEnum.GoalKeeper:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goalkeeper;
                    colorResourceId = Resource.Color.teal_900;
                    break;
                case PlayerFieldPositionEnum.LeftWinger:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.CentralDefense:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.Fullback:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.RightWinger:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.LeftDefensiveMidfielder:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.LeftOutsideMidfielder:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                case PlayerFieldPositionEnum.MiddleDefensiveMidfielder:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.MiddleOutsideMidfielder:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                case PlayerFieldPositionEnum.RightDefensiveMidfielder:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.RightOutsideMidfielder:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                case PlayerFieldPositionEnum.Striker:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.Forward:
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                default:
                    // -1 is the value the check below reads as "no tag background".
                    backgroundResourceId = -1;
                    colorResourceId = Resource.Color.BABABA;
                    break;
            }

            // ContextCompat.GetColor turns the colour resource id into a packed ARGB int, which is
            // wrapped in Color for SetTextColor.
            positionTextView.SetTextColor(new Color(ContextCompat.GetColor(positionTextView.Context, colorResourceId)));
            // On an unknown position the background is cleared, so a recycled row shows no tag of
            // an earlier player.
            if (backgroundResourceId != -1)
            {
                positionTextView.Background = ContextCompat.GetDrawable(positionTextView.Context, backgroundResourceId);
            }
            else
            {
                positionTextView.Background = null;
            }
        }

        /// <summary>
        /// Builds a new oval GradientDrawable filled with the resolved colour. A fresh instance is
        /// made on each call, so no two rows share one drawable.
        /// </summary>
        private Drawable GetCircleDrawable(int colorResId)
        {
            var shape = new GradientDrawable();
            shape.SetShape(ShapeType.Oval);
            shape.SetColor(ContextCompat.GetColor(ItemView.Context, colorResId));
            return shape;
        }
    }
}
