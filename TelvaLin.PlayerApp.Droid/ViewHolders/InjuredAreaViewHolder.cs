/*
 * Binds one injury row. The injury's zone is turned into a localized body-area name and shown in
 * the name label, and the caller's handler is attached to the close button through the base
 * holder's SetClick. The context passed in is used only for the string lookups.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class InjuredAreaViewHolder : BaseViewHolder
    {
        private readonly TextView name;
        private readonly FrameLayout closeButton;

        public InjuredAreaViewHolder(View itemView) : base(itemView)
        {
            name = itemView.FindViewById<TextView>(Resource.Id.name_textview);
            closeButton = itemView.FindViewById<FrameLayout>(Resource.Id.close_button);
        }
        /// <summary>
        /// Called on each bind. The context supplies the string lookups, and onCloseButtonClicked
        /// is the handler attached to the close frame at the end.
        /// </summary>
        public void SetHolder(Context context, Injury injury, EventHandler onCloseButtonClicked)
        {
            // Stays empty for any zone without a case below, so such an injury shows a blank name
            // rather than the text of an earlier bind.
            var bodyArea = string.Empty;
            switch (injury.InjuryZone)
            {
                // Leg cases: the Inferior… zones map to lower_… string resources, with separate
                // left and right entries; for example, InferiorLeftKnee shows
                // label_lower_left_knee.
                case InjuryZone.InferiorLeftLeg:
                    bodyArea = context.GetString(Resource.String.label_lower_left_leg);
                    break;
                case InjuryZone.InferiorRightLeg:
                    bodyArea = context.GetString(Resource.String.label_lower_right_leg);
                    break;
                // PelvisAndHips has a single combined label instead of a left and right pair.
                case InjuryZone.PelvisAndHips:
                    bodyArea = context.GetString(Resource.String.label_pelvis_hip);
                    break;
                case InjuryZone.InferiorLeftKnee:
                    bodyArea = context.GetString(Resource.String.label_lower_left_knee);
                    break;
                case InjuryZone.InferiorRightKnee:
                    bodyArea = context.GetString(Resource.String.label_lower_right_knee);
                    break;
                case InjuryZone.InferiorLeftAnkle:
                    bodyArea = context.GetString(Resource.String.label_lower_left_ankle);
                    break;
                case InjuryZone.InferiorRightAnkle:
                    bodyArea = context.GetString(Resource.String.label_lower_right_ankle);
                    break;
                // Feet follow the same left/right split as the knees and ankles above.
                case InjuryZone.InferiorLeftFoot:
                    bodyArea = context.GetString(Resource.String.label_lower_left_foot);
                    break;
                case InjuryZone.InferiorRightFoot:
                    bodyArea = context.GetString(Resource.String.label_lower_right_foot);
                    break;
                // Arm cases: the Superior… zones map to superior_… strings, again with a separate
                // resource for each side.
                case InjuryZone.SuperiorLeftArm:
                    bodyArea = context.GetString(Resource.String.label_superior_left_arm);
                    break;
                case InjuryZone.SuperiorRightArm:
                    bodyArea = context.GetString(Resource.String.label_superior_right_arm);
                    break;
                case InjuryZone.SuperiorLeftForearm:
                    bodyArea = context.GetString(Resource.String.label_superior_left_forearm);
                    break;
                case InjuryZone.SuperiorRightForearm:
                    bodyArea = context.GetString(Resource.String.label_superior_right_forearm);
                    break;
                case InjuryZone.SuperiorLeftElbow:
                    bodyArea = context.GetString(Resource.String.label_superior_left_elbow);
                    break;
                case InjuryZone.SuperiorRightElbow:
                    bodyArea = context.GetString(Resource.String.label_superior_right_elbow);
                    break;
                case InjuryZone.SuperiorLeftHand:
                    bodyArea = context.GetString(Resource.String.label_superior_left_hand);
                    break;
                case InjuryZone.SuperiorRightHand:
                    bodyArea = context.GetString(Resource.String.label_superior_right_hand);
                    break;
                case InjuryZone.SuperiorLeftShoulder:
                    bodyArea = context.GetString(Resource.String.label_superior_left_shoulder);
                    break;
                case InjuryZone.SuperiorRightShoulder:
                    bodyArea = context.GetString(Resource.String.label_superior_right_shoulder);
                    break;
                // Head and NeckAndThroat each map to one label, and the neck label covers the
                // whole NeckAndThroat zone.
                case InjuryZone.Head:
                    bodyArea = context.GetString(Resource.String.label_head);
                    break;
                case InjuryZone.NeckAndThroat:
                    bodyArea = context.GetString(Resource.String.label_neck);
                    break;
                // Upper and Lower stand for the trunk here and are shown as label_upper_trunk and
                // label_lower_trunk.
                case InjuryZone.Upper:
                    bodyArea = context.GetString(Resource.String.label_upper_trunk);
                    break;
                case InjuryZone.Lower:
                    bodyArea = context.GetString(Resource.String.label_lower_trunk);
                    break;
            }
            // Written on every bind, including the empty case, so a recycled row never keeps the
            // previous injury's area.
            this.name.Text = bodyArea;
            // Wiring of the close handler is left to BaseViewHolder.SetClick and happens after the
            // text is set.
            this.SetClick(this.closeButton, onCloseButtonClicked);
        }
    }
}
