/*
 * Bottom sheet that shows the intensity legend layout with a single close button. The close
 * command is built once in the constructor and calls Dismiss. OnCreateView binds the command to
 * the button and OnDestroy disposes the button, so OnCreateView must have run before the sheet is
 * destroyed.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.BottomSheet;

namespace TelvaLin.PlayerApp.Droid.Widgets
{
    public class BottomSheetIntensityLegend : BottomSheetDialogFragment
    {
        private Button closeButton;
        private readonly RelayCommand closeCommand;

        public BottomSheetIntensityLegend() => closeCommand = new RelayCommand(Dismiss);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Applies the app's bottom sheet dialog theme before the dialog is created.
            SetStyle(StyleNormal, Resource.Style.AppTheme_BottomSheetDialogTheme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.bottom_sheet_intensity_legend, container, true);
            closeButton = view.FindViewById<Button>(Resource.Id.close_button);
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
