/*
 * Turns a seek bar value from 1 to 10 into a caption string and a color. It then writes the
 * caption, the number and that color onto the given labels and onto the seek bar's progress tint.
 * BottomSheetTrainingForm installs it as the decorator of its CaptionSeekBar.
 */
using System;
using AndroidX.AppCompat.Content.Res;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using BELDEREN.Common.Droid.Interfaces;

namespace TelvaLin.PlayerApp.Droid.Decorators
{
    public class TrainingIntensitySeekBarDecorator : ISeekBarDecorator
    {
        public void UpdateValue(int value, bool enabled, AppCompatSeekBar seekBar, Android.Widget.TextView valueLabel, Android.Widget.TextView CaptionLabel)
        {
            var context = seekBar.Context;
            // Values 3-4, 5-6 and 7-8 share a caption, while 1, 2, 9 and 10 each get their own.
            // Anything outside 1 to 10, such as 0 or 11, shows "N/A".
            string text = value switch
            {
                1 => context.GetString(Resource.String.label_intensidad_06),
                2 => context.GetString(Resource.String.label_intensidad_01),
                3 => context.GetString(Resource.String.label_intensidad_04),
                4 => context.GetString(Resource.String.label_intensidad_04),
                5 => context.GetString(Resource.String.label_intensidad_05),
                6 => context.GetString(Resource.String.label_intensidad_05),
                7 => context.GetString(Resource.String.label_intensidad_07),
                8 => context.GetString(Resource.String.label_intensidad_07),
                9 => context.GetString(Resource.String.label_intensidad_02),
                10 => context.GetString(Resource.String.label_intensidad_03),
                _ => "N/A"
            };
            // Colors go in pairs, 1-2 through 9-10, so five tints cover the ten values, and
            // out-of-range values fall back to darkGrey. Example: 7 gives intensity4 here and
            // label_intensidad_07 above.
            var color = value switch
            {
                1 => Resource.Color.intensity1,
                2 => Resource.Color.intensity1,
                3 => Resource.Color.intensity2,
                4 => Resource.Color.intensity2,
                5 => Resource.Color.intensity3,
                6 => Resource.Color.intensity3,
                7 => Resource.Color.intensity4,
                8 => Resource.Color.intensity4,
                9 => Resource.Color.intensity5,
                10 => Resource.Color.intensity5,
                _ => Resource.Color.darkGrey
            };
            CaptionLabel.Text = text;
            valueLabel.Text = value.ToString();
            // GetColor resolves the resource id into a packed ARGB int for the text color, while
            // the progress tint needs a ColorStateList built from the same resource.
            var colorValue = new Android.Graphics.Color(ContextCompat.GetColor(context, color));
            valueLabel.SetTextColor(colorValue);
            seekBar.ProgressTintList = AppCompatResources.GetColorStateList(context, color);
        }
    }
}
