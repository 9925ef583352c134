/*
 * Contract for applying a value and enabled state to a seek bar and labels.
 */
using AndroidX.AppCompat.Widget;
using Android.Widget;

namespace BELDEREN.Common.Droid.Interfaces
{
    public interface ISeekBarDecorator
    {
        void UpdateValue(int value, bool isEnabled, AppCompatSeekBar seekBar, TextView valueLabel, TextView CaptionLabel);
    }
}
