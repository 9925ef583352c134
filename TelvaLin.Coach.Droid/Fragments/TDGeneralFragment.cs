/*
 * Shows the general details of one training unit in a read-only screen: OnCreate binds each
 * property of the view model's TrainingUnit to a card, label or slider, and OnDestroy detaches
 * those bindings again. The views come from lazily cached properties that inflate the layout on
 * first access, so the bindings in OnCreate already inflate it before OnCreateView hands that same
 * view to the host. A null TrainingUnit shows empty text and sliders at zero.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Droid.Adapters;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;
using static Android.Views.View;

namespace TelvaLin.Coach.Droid.Fragments
{
    public class TDGeneralFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Fetched from the locator when the fragment is constructed, so it is the instance handed
        /// out by ViewModelLocator.Get, not one built here.
        /// </summary>
        private readonly TrainingDetailViewModel viewModel = ViewModelLocator.Get<TrainingDetailViewModel>();
        /// <summary>
        /// Holds every binding made in OnCreate so that OnDestroy can detach them all; it is null
        /// until OnCreate runs.
        /// </summary>
        private IList<Binding> binds;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Read once so the three time converters can append the localized unit, e.g. a
            // TotalTime of 90 with a resource text of "min" shows "90 min".
            var minutes = GetString(Resource.String.general_minutes);
            binds = new List<Binding>();
            // Each binding watches the whole TrainingUnit, so replacing the unit on the view model
            // refreshes every field. Each converter maps one property to display text and falls
            // back to an empty string when the unit is null.
            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.DateCard.Value,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit?.Date.ToString("dd-MM-yyyy HH:mm") ?? string.Empty));

            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.UnitCard.Value,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit?.TrainingUnityNumber.ToString() ?? string.Empty));

            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.TotalTimeLabel.Text,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit != null ? trainingUnit.TotalTime.ToString() + " " +minutes : string.Empty));

            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.EffectiveTimeLabel.Text,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit != null ? trainingUnit.EffectiveTime.ToString() + " " +minutes :string.Empty));

            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.SpecializedTimeLabel.Text,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit != null ? trainingUnit.SpecialisedTrainingTime.ToString() + " " +minutes : string.Empty));

            // Both sliders take the raw intensity values as their progress, and show 0 when no
            // unit is loaded.
            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.IntensityPSlider.Progress,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit?.IntensityP ?? 0));

            binds.Add(this.SetBinding(() => viewModel.TrainingUnit,
                                 () => this.IntensityRSlider.Progress,
                                 BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit?.IntensityR ?? 0));

            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.MaterialCard.Value,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit?.TrainingStuff ?? string.Empty));

            binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
                                      () => this.ObservationsCard.Value,
                                      BindingMode.Default)
                          .ConvertSourceToTarget((trainingUnit) => trainingUnit?.Observations ?? string.Empty));
											  
			binds.Add(this.SetBinding(() => this.viewModel.TrainingUnit,
									  () => this.PlaceCard.Value,
									  BindingMode.Default)
						  .ConvertSourceToTarget((trainingUnit) => trainingUnit?.Local ?? string.Empty));

 
            // The sliders only display the bound intensities; disabling them keeps the user from
            // dragging them, and the bindings only push values to the views.
            IntensityPSlider.Enabled = false;
            IntensityRSlider.Enabled = false;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching stops the view model from updating views of a destroyed fragment. Clearing
            // the list afterwards means a second pass finds nothing to detach.
            foreach (var bind in binds)
            {
                bind.Detach();
            }
            binds.Clear();
        }

 

        /// <summary>
        /// Returns the cached view instead of inflating one from the given inflater, so the
        /// container is never used and every call yields the same view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => ContentView;

        /// <summary>
        /// Inflates with no parent, so layout parameters from a container are not applied. It needs
        /// Context, which is why the first access has to happen after the fragment is attached.
        /// </summary>
        public View ContentView => contentView ?? (contentView = LayoutInflater.From(Context).Inflate(Resource.Layout.f_td_general, null));
        /// <summary>
        /// Each view accessor looks up its id in ContentView once and caches the result. A missing
        /// id would return null and be looked up again on the next access.
        /// </summary>
        public DataCardView DateCard => dateCard ?? (dateCard = ContentView.FindViewById<DataCardView>(Resource.Id.date_card));
        public DataCardView PlaceCard => placeCard ?? (placeCard = ContentView.FindViewById<DataCardView>(Resource.Id.place_card));
        public DataCardView UnitCard => unitCard ?? (unitCard = ContentView.FindViewById<DataCardView>(Resource.Id.unit_card));
        public TextView TotalTimeLabel => totalTimeLabel ?? (totalTimeLabel = ContentView.FindViewById<TextView>(Resource.Id.total_time_label));
        public TextView EffectiveTimeLabel => effectiveTimeLabel ?? (effectiveTimeLabel = ContentView.FindViewById<TextView>(Resource.Id.effective_time_label));
        public TextView SpecializedTimeLabel => specializedTimeLabel ?? (specializedTimeLabel = ContentView.FindViewById<TextView>(Resource.Id.specialized_time_label));
        public SliderWithUiAndTextFeedback IntensityPSlider => intesityPSlider ?? (intesityPSlider = ContentView.FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.intesity_p_slider));
        public SliderWithUiAndTextFeedback IntensityRSlider => intesityRSlider ?? (intesityRSlider = ContentView.FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.intesity_r_slider));
        public SimpleContentCardView MaterialCard => materialCard ?? (materialCard = ContentView.FindViewById<SimpleContentCardView>(Resource.Id.material_card));
        public SimpleContentCardView ObservationsCard => observationsCard ?? (observationsCard = ContentView.FindViewById<SimpleContentCardView>(Resource.Id.observation_card));
        
        /// <summary>
        /// Backing caches for the lazy properties above; they stay null until first accessed.
        /// </summary>
        View contentView;
        DataCardView dateCard;
        DataCardView placeCard;
        DataCardView unitCard;
        TextView totalTimeLabel;
        TextView effectiveTimeLabel;
        TextView specializedTimeLabel;
        SliderWithUiAndTextFeedback intesityPSlider;
        SliderWithUiAndTextFeedback intesityRSlider;
        SimpleContentCardView materialCard;
        SimpleContentCardView observationsCard;
    }
}
