/*
 * Colours a seek bar and its value label by the training intensity that the bar's integer value
 * maps to. The value is cast to Intensity, and neighbouring pairs of levels share one of five zone
 * colour resources. Any value matching no listed level falls back to the app colour. The label
 * shows the raw number in that colour, and the bar's progress tint uses the same resource as a
 * colour state list.
 */
namespace TelvaLin.Coach.Droid.Decorators
{
    using Android.Graphics;
    using AndroidX.AppCompat.Content.Res;
    using AndroidX.AppCompat.Widget;
    using AndroidX.Core.Content;
    using TelvaLin.Coach.Data.Enums;
    using BELDEREN.Common.Droid.Interfaces;

    public class TrainingIntensitySeekBarDecorator : ISeekBarDecorator
    {
        public void UpdateValue(int value, bool enabled, AppCompatSeekBar seekBar, Android.Widget.TextView valueLabel, Android.Widget.TextView CaptionLabel)
        {
            var context = seekBar.Context;
            int resource;
            // For example, Intensity.LightModerate and Intensity.Moderate both resolve to
            // zone_262. An integer outside the enum's members lands in default.
            switch ((Intensity)value)
            {
                case Intensity.VeryLight:
                case Intensity.Light:
                    resource = Resource.Color.zone_261;
                    break;
                case Intensity.LightModerate:
                case Intensity.Moderate:
                    resource = Resource.Color.zone_262;
                    break;
                case Intensity.ModerateHard:
                case Intensity.Hard:
                    resource = Resource.Color.zone_263;
                    break;
                case Intensity.HardVeryHard:
                case Intensity.VeryHard:
                    resource = Resource.Color.zone_264;
                    break;
                case Intensity.VeryHardExtreme:
                case Intensity.Extreme:
                    resource = Resource.Color.zone_265;
                    break;
                default:
                    resource = Resource.Color.native_app_color;
                    break;
            }

            valueLabel.Text = value.ToString();
            // GetColor returns a packed ARGB int, which is wrapped in Color so that SetTextColor
            // can take it.
            var color = new Color(ContextCompat.GetColor(context, resource));
            valueLabel.SetTextColor(color);
            seekBar.ProgressTintList = AppCompatResources.GetColorStateList(context, resource);
        }
    }
}
