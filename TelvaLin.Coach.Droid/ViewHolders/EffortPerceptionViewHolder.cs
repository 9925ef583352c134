/*
 * Binds one training-unit player row. The row shows a round photo or a tinted placeholder, the
 * player's name, a colored position tag, and three intensity values, each shown as a seek bar and
 * as text. The constructor looks up the views once, and they are reused on every rebind. Update is
 * the entry point. It resolves the photo token through the ICoachDataService taken from the
 * SimpleIoc container, then hands the position tag to SetPositionInfo. SetPositionInfo sets text,
 * color and background in every case, so a recycled row never keeps an earlier player's tag.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using TelvaLin.Coach.Core.Services;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain.Training;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core.Extensions;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;
using System.Linq;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class EffortPerceptionViewHolder : BaseViewHolder
    {
        readonly BindableImageView photoImageView;
        readonly TextView nameTextView;
        readonly TextView positionTextView;

        /// <summary>
        /// Each of the three intensities (P, R and self-evaluation) pairs a TextView, which shows
        /// the number or "-", with a seek bar set to the same number.
        /// </summary>
        readonly TextView intensityPTextView;
        readonly TextView intensityRTextView;
        readonly TextView intensitySelfEvaluationTextView;
        readonly AppCompatSeekBar intensityPSeekBar;
        readonly AppCompatSeekBar intensityRSeekBar;
        readonly AppCompatSeekBar intensitySelfEvaluationSeekBar;

        /// <summary>
        /// The circle transformation is set once here, so every later image load into this row is
        /// cropped round without being set again in Update.
        /// </summary>
        public EffortPerceptionViewHolder(View itemView) : base(itemView)
        {
            photoImageView = itemView.FindViewById<BindableImageView>(Resource.Id.playerPhotoImageView);
            photoImageView.Transformation = new CircleTransformation();
            nameTextView = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
            positionTextView = itemView.FindViewById<TextView>(Resource.Id.positionTextView);

            intensityPTextView = itemView.FindViewById<TextView>(Resource.Id.intensityPTextView);
            intensityRTextView = itemView.FindViewById<TextView>(Resource.Id.intensityRTextView);
            intensitySelfEvaluationTextView = itemView.FindViewById<TextView>(Resource.Id.intensitySelfEvaluationTextView);
            intensityPSeekBar = itemView.FindViewById<AppCompatSeekBar>(Resource.Id.intensityPSeekBar);
            intensityRSeekBar = itemView.FindViewById<AppCompatSeekBar>(Resource.Id.intensityRSeekBar);
            intensitySelfEvaluationSeekBar = itemView.FindViewById<AppCompatSeekBar>(Resource.Id.intensitySelfEvaluationSeekBar);
        }

        public void Update(TrainingUnitPlayer item)
        {
            // A photo value that is null, empty or only whitespace skips the data service and
            // shows the ic_face icon tinted with the secondary text color.
            if (!string.IsNullOrWhiteSpace(item.Player.Photo))
            {
                var dataService = SimpleIoc.Default.GetInstance<ICoachDataService>();

                // Only the segment after the last '/' is passed as the token. For example
                // "x/y/abc" sends "abc", while a value with no '/' is sent whole.
                var img = dataService.GetFileFromToken(item.Player.Photo.Split('/').Last());

                // When the service returns no path, the image view is not written in this branch.
                if (!string.IsNullOrWhiteSpace(img))
                    photoImageView.ImageUrl = img;
            }
            else
            {
                photoImageView.Image = "ic_face";
                photoImageView.ImageTint = Resource.Color.colorSecondaryText;
            }

            // The numeric GamePositionId is cast straight to the enum. A number that matches no
            // listed case lands in SetPositionInfo's default branch and shows "-".
            SetPositionInfo((BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum)item.Player.GamePositionId);

            nameTextView.Text = item.Player.FullName;

            // A null intensity puts the bar at 0 but writes "-" as text. So a recorded 0, shown as
            // "0", can be told apart from a missing value on the same empty bar.
            intensityPSeekBar.Progress = (item.ExpectedIntensity.GetValueOrDefault());
            intensityPTextView.Text = item.ExpectedIntensity != null ? item.ExpectedIntensity.Value.ToString() : "-";
            intensityRSeekBar.Progress = (item.Intensity.GetValueOrDefault());
            intensityRTextView.Text = item.Intensity != null ? item.Intensity.Value.ToString() : "-";
            intensitySelfEvaluationSeekBar.Progress = (item.AutoEvalIntensity.GetValueOrDefault());
            intensitySelfEvaluationTextView.Text = item.AutoEvalIntensity != null ? item.AutoEvalIntensity.Value.ToString() : "-";
        }

        /// <summary>
        /// Maps a field position to three resources: the label string, the background drawable and
        /// the text color. The value -1 marks "no resource" for each of them. The switch groups the
        /// positions by color. Goalkeeper stands alone. RightBack, LeftBack, CentralDefender and
        /// DefensiveMidfield use the defense set. LeftWing, CentralMidfield, RightWing and Striker
        /// use the medium set. Winger, Forward, LeftForward and RightForward use the attack set.
        /// </summary>
        void SetPositionInfo(BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum position)
        {
            // Every switch branch, including default, assigns all three ids, which lets the
            // compiler accept their use after the switch.
            int positionStringId, backgroundResourceId, colorResourceId;

            switch (position)
            {
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.Goalkeeper:
                    positionStringId = Resource.String.goalkeeper_position;
                    backgroundResourceId = Resource.Drawable.position_goalkeeper_background;
                    colorResourceId = Resource.Color.colorGoalkeeperPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.RightBack:
                    positionStringId = Resource.String.right_back_initials_position;
                    backgroundResourceId = Resource.Drawable.position_defense_background;
                    colorResourceId = Resource.Color.colorDefensePosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.LeftBack:
                    positionStringId = Resource.String.left_back_initials_position;
                    backgroundResourceId = Resource.Drawable.position_defense_background;
                    colorResourceId = Resource.Color.colorDefensePosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.CentralDefender:
                    positionStringId = Resource.String.central_defender_initials_position;
                    backgroundResourceId = Resource.Drawable.position_defense_background;
                    colorResourceId = Resource.Color.colorDefensePosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.DefensiveMidfield:
                    positionStringId = Resource.String.defensive_midfield_initials_position;
                    backgroundResourceId = Resource.Drawable.position_defense_background;
                    colorResourceId = Resource.Color.colorDefensePosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.LeftWing:
                    positionStringId = Resource.String.left_wing_initials_position;
                    backgroundResourceId = Resource.Drawable.position_medium_background;
                    colorResourceId = Resource.Color.colorMediumPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.Winger:
                    positionStringId = Resource.String.winger_initials_position;
                    backgroundResourceId = Resource.Drawable.position_attack_background;
                    colorResourceId = Resource.Color.colorAttackPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.CentralMidfield:
                    positionStringId = Resource.String.central_midfield_initials_position;
                    backgroundResourceId = Resource.Drawable.position_medium_background;
                    colorResourceId = Resource.Color.colorMediumPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.Forward:
                    positionStringId = Resource.String.forward_initials_position;
                    backgroundResourceId = Resource.Drawable.position_attack_background;
                    colorResourceId = Resource.Color.colorAttackPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.RightWing:
                    positionStringId = Resource.String.right_wing_initials_position;
                    backgroundResourceId = Resource.Drawable.position_medium_background;
                    colorResourceId = Resource.Color.colorMediumPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.LeftForward:
                    positionStringId = Resource.String.left_forward_initials_position;
                    backgroundResourceId = Resource.Drawable.position_attack_background;
                    colorResourceId = Resource.Color.colorAttackPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.Striker:
                    positionStringId = Resource.String.striker_initials_position;
                    backgroundResourceId = Resource.Drawable.position_medium_background;
                    colorResourceId = Resource.Color.colorMediumPosition;
                    break;
                case BELDEREN.Common.Core.Enums.PlayerFieldPositionEnum.RightForward:
                    positionStringId = Resource.String.right_forward_initials_position;
                    backgroundResourceId = Resource.Drawable.position_attack_background;
                    colorResourceId = Resource.Color.colorAttackPosition;
                    break;
                // An unlisted position sets all three ids to -1, and the steps below turn that
                // into "-", white text and no background.
                default:
                    positionStringId = -1;
                    backgroundResourceId = -1;
                    colorResourceId = -1;
                    break;
            }

            // The label is written in both branches, so a rebound row never keeps the previous
            // player's initials.
            if (positionStringId == -1)
                positionTextView.Text = "-";
            else
                positionTextView.Text = positionTextView.Context.GetString(positionStringId);

            // ContextCompat.GetColor resolves the color resource to an ARGB int, which is wrapped
            // in an Android Color. White is the fallback when no color resource was chosen.
            positionTextView.SetTextColor(colorResourceId == -1
                ? Android.Graphics.Color.White
                : new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(positionTextView.Context, colorResourceId)));

            // With no background resource the background is cleared, so a recycled row keeps no
            // earlier player's tag.
            if (backgroundResourceId != -1)
                positionTextView.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(positionTextView.Context, backgroundResourceId);
            else
                positionTextView.Background = null;
        }

    }
}
