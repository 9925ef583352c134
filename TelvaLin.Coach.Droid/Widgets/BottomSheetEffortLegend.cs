/*
 * Shows the effort legend as a bottom sheet whose only control is a close button, which dismisses
 * it through a RelayCommand. The style is set in OnCreate, and the button is disposed when the
 * fragment is destroyed.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Graphics.Drawables;
using BELDEREN.Common.Droid.Interfaces;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.BottomSheet;

namespace TelvaLin.Coach.Droid.Widgets
{
    public class BottomSheetEffortLegend : BottomSheetDialogFragment
    {
        private Button closeButton;
        private readonly RelayCommand closeCommand;

        /// <summary>
        /// The command wraps Dismiss, so pressing close calls Dismiss directly.
        /// </summary>
        public BottomSheetEffortLegend() => closeCommand = new RelayCommand(Dismiss);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Set here, before the dialog is built, so the sheet uses BottomSheetDialogTheme.
            SetStyle(DialogFragment.StyleNormal, Resource.Style.BottomSheetDialogTheme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot true into the container the sheet supplies.
            var view = inflater.Inflate(Resource.Layout.bottomsheet_effort_legend, container, true);
            closeButton = view.FindViewById<Button>(Resource.Id.closeButton);
            closeButton.SetCommand(closeCommand);
            return view;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            closeButton.Dispose();
        }
    }
}
