/*
 * Binds one TrainingUnitPlayer to a recycled list row. Update stores the activity, the player and
 * a callback in fields, re-attaches the tap handler, then fills the photo, position tag, name,
 * three intensity labels and absence text. SetPositionInfo maps PlayerFieldPositionEnum to a label
 * string, a tag background and a text colour. GetAbsenceValue looks the absence code up in a
 * dictionary built from AusenceType. A tap runs UpdatePlayerAsync, which shows the feedback sheet
 * for the stored player and passes the result to the stored callback. The row ignores taps until
 * Update has run, because the handler is attached only there.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FFImageLoading.Transformations;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data;
using TelvaLin.Coach.Data.Domain.Coach;
using TelvaLin.Coach.Data.Domain.Training;
using TelvaLin.Coach.Data.Enums;
using TelvaLin.Coach.Droid.Widgets;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;
using System.Linq;
using AndroidX.Core.Content;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    /// <summary>
    /// Training-session row for one player: position label, planned, real and self-rated intensity,
    /// and absence. Tapping it opens the feedback sheet.
    /// </summary>
    public class TrainingDetailsPlayerViewHolder: BaseViewHolder
    {
        /// <summary>
        /// Built once per holder, keyed by the integer value of AusenceType.
        /// </summary>
        private readonly Dictionary<int, string> absenceDictionary = EnumExtension.ToDictionary<AusenceType>();
        /// <summary>
        /// Kept so that Update can detach and re-attach the Click handler on this same view.
        /// </summary>
        private readonly View itemView;
        private readonly TextView positionTextView;
        private readonly TextView nameTextView;
        private readonly TextView intensityPValueTextView;
        private readonly TextView intensityRValueTextView;
        private readonly TextView intensitySelfValueTextView;
        private readonly TextView absenceTextView;
        private readonly BindableImageView photoImageView;

        /// <summary>
        /// These hold the latest bind so the click handler acts on the row's current player, not
        /// the one it was created for.
        /// </summary>
        private FragmentActivity fragmentActivity;
        private TrainingUnitPlayer trainingUnitPlayer;
        private Action<TrainingPlayerFeedback> updatePlayerInfoAction;
        /// <summary>
        /// Views are looked up once and reused on each rebind. The circle transformation is set
        /// here once, so every photo loaded later is cropped round. No click handler is attached
        /// yet.
        /// </summary>
        public TrainingDetailsPlayerViewHolder(View itemView) : base(itemView)
        {
            this.itemView = itemView;
            photoImageView = itemView.FindViewById<BindableImageView>(Resource.Id.photoImageView);
            photoImageView.Transformation = new CircleTransformation();
            nameTextView = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
            intensityPValueTextView = itemView.FindViewById<TextView>(Resource.Id.intensityPValueTextView);
            intensityRValueTextView = itemView.FindViewById<TextView>(Resource.Id.intensityRValueTextView);
            intensitySelfValueTextView = itemView.FindViewById<TextView>(Resource.Id.intensitySelfValueTextView);
            absenceTextView = itemView.FindViewById<TextView>(Resource.Id.absenceTextView);
            positionTextView = itemView.FindViewById<TextView>(Resource.Id.positionTextView);
        }

        /// <summary>
        /// Must be called on every bind. trainingUnitPlayer.Player is read without a null check, so
        /// a player row without a Player object throws here.
        /// </summary>
        public void Update(FragmentActivity fragmentActivity, TrainingUnitPlayer trainingUnitPlayer, Action<TrainingPlayerFeedback> updatePlayerInfoAction)
        {
            this.fragmentActivity = fragmentActivity;
            this.trainingUnitPlayer = trainingUnitPlayer;
            this.updatePlayerInfoAction = updatePlayerInfoAction;

            // Removing before adding keeps exactly one subscription, however many times the holder
            // is rebound.
            itemView.Click -= UpdatePlayerAsync;
            itemView.Click += UpdatePlayerAsync;

            // Photo is a path; only its last segment is passed as the token. For example,
            // "files/abc" gives "abc".
            if (!string.IsNullOrWhiteSpace(trainingUnitPlayer.Player.Photo))
            {
                // If the path has no slash, Last() returns the whole string, so "abc" is passed
                // unchanged as the token.
                string imageUrl =
                    SimpleIoc.Default.GetInstance<ICoachDataService>()!.GetFileFromToken(trainingUnitPlayer.Player.Photo.Split('/').Last());
                // If the service gives no URL, the image view is left as it was. A recycled row
                // can then keep the previous player's photo.
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    photoImageView.ImageUrl = imageUrl;
                }
            }
            else
            {
                photoImageView.Image = "ic_face";
                photoImageView.ImageTint = Resource.Color.BABABA;
            }

            // GamePositionId is cast without a range check; unknown ids give "-" with the Jet
            // colour.
            SetPositionInfo((PlayerFieldPositionEnum) trainingUnitPlayer.Player.GamePositionId);

            // Unlike the intensity and absence fields, the name has no "-" fallback and is shown
            // exactly as stored.
            nameTextView.Text = trainingUnitPlayer.Player.FullName;

            // Shared by the three intensity labels, so they all read as label, colon, value.
            const string doubleDots = ": ";
            const string defaultValue = "-";

            // A missing intensity shows "-", so the label never reads as zero.
            string intensityP =
                trainingUnitPlayer.ExpectedIntensity.HasValue ? trainingUnitPlayer.ExpectedIntensity.Value.ToString() : defaultValue;
            // The text is the localized label followed by ": " and the value. For example, an
            // expected intensity of 7 gives the label then ": 7", and no value gives the label
            // then ": -".
            intensityPValueTextView.Text = ItemView.Context.GetString(Resource.String.string036) + doubleDots + intensityP;

            // Same pattern for Intensity, with its own label resource.
            string intensityR = trainingUnitPlayer.Intensity.HasValue ? trainingUnitPlayer.Intensity.Value.ToString() : defaultValue;
            intensityRValueTextView.Text =  ItemView.Context.GetString(Resource.String.string038) + doubleDots + intensityR;

            // Same pattern for AutoEvalIntensity, with its own label resource.
            string intensitySelf = trainingUnitPlayer.AutoEvalIntensity.HasValue ? trainingUnitPlayer.AutoEvalIntensity.Value.ToString() : defaultValue;
            intensitySelfValueTextView.Text = ItemView.Context.GetString(Resource.String.string040) + doubleDots + intensitySelf;

            // AusenceType here is the nullable int stored on the player, not the enum. It is
            // resolved through absenceDictionary.
            absenceTextView.Text = GetAbsenceValue(trainingUnitPlayer.AusenceType);
        }

        /// <summary>
        /// async void because it is an event handler; an exception after the await is not returned
        /// to any caller.
        /// </summary>
        private async void UpdatePlayerAsync(object sender, EventArgs e)
        {
            // A new sheet object is built for each tap and shown on the activity stored by the
            // last Update. The handler resumes only after the sheet's task completes.
            TrainingPlayerFeedback trainingPlayerFeedback = await new BottomSheetTrainingPlayerFeedback()
                .ShowTrainingIntensityFormAsync(fragmentActivity, trainingUnitPlayer);
            // The callback is invoked with whatever the sheet returns, including when it is closed
            // without an answer.
            updatePlayerInfoAction?.Invoke(trainingPlayerFeedback);
        }

        /// <summary>
        /// Like SetPositionDrawable in the medical row, but it also sets the position text.
        /// </summary>
        private void SetPositionInfo(PlayerFieldPositionEnum playerFieldPositionEnum)
        {
            // Every case sets all three ids before they are used. In the default case -1 means no
            // string and no background; generated Android resource ids are positive, so -1 cannot
            // collide with a real one.
            int positionResourceId;
            int backgroundResourceId;
            int colorResourceId;
            // Several positions share a tag and colour but each has its own label. For example,
            // Striker gives the speed tag, DarkCyan and string010, while Forward gives the goal
            // tag, red_text and string030.
            switch (playerFieldPositionEnum)
            {
                case PlayerFieldPositionEnum.GoalKeeper:
                    positionResourceId = Resource.String.string015;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goalkeeper;
                    colorResourceId = Resource.Color.teal_900;
                    break;
                case PlayerFieldPositionEnum.LeftWinger:
                    positionResourceId = Resource.String.string037;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.CentralDefense:
                    positionResourceId = Resource.String.string035;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.Fullback:
                    positionResourceId = Resource.String.string007;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.RightWinger:
                    positionResourceId = Resource.String.string009;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_driblador;
                    colorResourceId = Resource.Color.FFBF00;
                    break;
                case PlayerFieldPositionEnum.LeftDefensiveMidfielder:
                    positionResourceId = Resource.String.string025;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.LeftOutsideMidfielder:
                    positionResourceId = Resource.String.string027;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                case PlayerFieldPositionEnum.MiddleDefensiveMidfielder:
                    positionResourceId = Resource.String.string023;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.MiddleOutsideMidfielder:
                    positionResourceId = Resource.String.string029;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                case PlayerFieldPositionEnum.RightDefensiveMidfielder:
                    positionResourceId = Resource.String.string008;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.RightOutsideMidfielder:
                    positionResourceId = Resource.String.string031;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                case PlayerFieldPositionEnum.Striker:
                    positionResourceId = Resource.String.string010;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_speed;
                    colorResourceId = Resource.Color.DarkCyan;
                    break;
                case PlayerFieldPositionEnum.Forward:
                    positionResourceId = Resource.String.string030;
                    backgroundResourceId = Resource.Drawable.settings_attribute_tag_goal;
                    colorResourceId = Resource.Color.red_text;
                    break;
                // Unknown positions use Jet for the text colour, whereas the medical row uses
                // BABABA for the same case.
                default:
                    positionResourceId = -1;
                    backgroundResourceId = -1;
                    colorResourceId = Resource.Color.Jet;
                    break;
            }

            // The -1 sentinel is checked before GetString, so no lookup happens for an unknown
            // position.
            positionTextView.Text = positionResourceId == -1
                ? "-"
                : positionTextView.Context.GetString(positionResourceId);
            // ContextCompat.GetColor returns a packed ARGB int; it is wrapped in Color so it can
            // be passed to SetTextColor.
            positionTextView.SetTextColor(
                new Color(ContextCompat.GetColor(positionTextView.Context, colorResourceId)));
            // With no background on an unknown position, the tag of a recycled row is cleared.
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
        /// A null or unmapped absence code shows "-".
        /// </summary>
        private string GetAbsenceValue(int? absenceType)
        {
            // Keys are the integer values of AusenceType. For example, a code of 2 shows the entry
            // for the member whose value is 2. TryGetValue keeps an unmapped code from throwing.
            if (absenceType != null && absenceDictionary.TryGetValue(absenceType.Value, out string absenceValue))
            {
                return absenceValue;
            }

            return "-";
        }
    }
}
