using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.PlayerApp.Droid.Fragments
{
    /// <summary>
    /// The general tab of a training unit: date, place, unit number, times, intensities, material
    /// and observations of the unit the shared TrainingDetailViewModel has loaded.
    /// </summary>
    public class TDGeneralFragment : AndroidX.Fragment.App.Fragment
    {
        #region Fields
        /// <summary>
        /// The view model is resolved from the shared locator, so this tab shows the training unit
        /// that TrainingDetailActivity loaded into it.
        /// </summary>
        private readonly TrainingDetailViewModel viewModel = ViewModelLocator.Get<TrainingDetailViewModel>();
        private IList<Binding> binds;
        #endregion

        #region Lifecycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var minutes = GetString(Resource.String.general_minutes);
            // The view properties inflate ContentView on first access, so the bindings can be made
            // before OnCreateView.
            binds = new List<Binding>
            {
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.DateCard.Value)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit?.Date.ToString("dd-MM-yyyy HH:mm") ?? string.Empty),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.PlaceCard.Value)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit?.Local ?? string.Empty),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.UnitCard.Value)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit?.TrainingUnityNumber.ToString() ?? string.Empty),
                // A null training unit yields an empty label rather than "0 min".
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.TotalTimeLabel.Text)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit != null ? trainingUnit.TotalTime + " " + minutes : string.Empty),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.EffectiveTimeLabel.Text)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit != null ? trainingUnit.EffectiveTime + " " + minutes : string.Empty),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.SpecializedTimeLabel.Text)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit != null ? trainingUnit.SpecialisedTrainingTime + " " + minutes : string.Empty),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.IntensityPSlider.Progress)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit?.IntensityP ?? 0),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.IntensityRSlider.Progress)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit?.IntensityR ?? 0),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.MaterialCard.Value)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit?.TrainingStuff ?? string.Empty),
                this.SetBinding(() => this.viewModel.TrainingUnit, () => this.ObservationsCard.Value)
                    .ConvertSourceToTarget(trainingUnit => trainingUnit?.Observations ?? string.Empty),
            };

            // The sliders only display the unit's intensities; nothing writes them back.
            IntensityPSlider.Enabled = false;
            IntensityRSlider.Enabled = false;
        }

        /// <summary>
        /// The same inflated view is returned on every call, so the bindings made in OnCreate keep
        /// pointing at the views that are shown.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => ContentView;

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The shared view model outlives this fragment, so its bindings are detached.
            foreach (var bind in binds)
            {
                bind.Detach();
            }
            binds.Clear();
        }
        #endregion

        #region Views
        public View ContentView => contentView ?? (contentView = LayoutInflater.From(Context).Inflate(Resource.Layout.f_td_general, null));
        public DataCardView DateCard => dateCard ?? (dateCard = ContentView.FindViewById<DataCardView>(Resource.Id.date_card));
        public DataCardView PlaceCard => placeCard ?? (placeCard = ContentView.FindViewById<DataCardView>(Resource.Id.place_card));
        public DataCardView UnitCard => unitCard ?? (unitCard = ContentView.FindViewById<DataCardView>(Resource.Id.unit_card));
        public TextView TotalTimeLabel => totalTimeLabel ?? (totalTimeLabel = ContentView.FindViewById<TextView>(Resource.Id.total_time_label));
        public TextView EffectiveTimeLabel => effectiveTimeLabel ?? (effectiveTimeLabel = ContentView.FindViewById<TextView>(Resource.Id.effective_time_label));
        public TextView SpecializedTimeLabel => specializedTimeLabel ?? (specializedTimeLabel = ContentView.FindViewById<TextView>(Resource.Id.specialized_time_label));
        public SliderWithUiAndTextFeedback IntensityPSlider => intensityPSlider ?? (intensityPSlider = ContentView.FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.intesity_p_slider));
        public SliderWithUiAndTextFeedback IntensityRSlider => intensityRSlider ?? (intensityRSlider = ContentView.FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.intesity_r_slider));
        public SimpleContentCardView MaterialCard => materialCard ?? (materialCard = ContentView.FindViewById<SimpleContentCardView>(Resource.Id.material_card));
        public SimpleContentCardView ObservationsCard => observationsCard ?? (observationsCard = ContentView.FindViewById<SimpleContentCardView>(Resource.Id.observation_card));

        View contentView;
        DataCardView dateCard;
        DataCardView placeCard;
        DataCardView unitCard;
        TextView totalTimeLabel;
        TextView effectiveTimeLabel;
        TextView specializedTimeLabel;
        SliderWithUiAndTextFeedback intensityPSlider;
        SliderWithUiAndTextFeedback intensityRSlider;
        SimpleContentCardView materialCard;
        SimpleContentCardView observationsCard;
        #endregion
    }
}
