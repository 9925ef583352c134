/*
 * Fills a report page from a PhysicalDetailViewModel and writes the user's edits back into the
 * report's periodic physical evaluation. The constructor finds every field once. UpdateBindings
 * can be called again for each report; it first drops the earlier bindings and handlers and then
 * adds new ones. Integer, nullable integer and decimal fields each get a two-way binding through a
 * typed helper, and the derived figures get a one-way binding. The radio group and the
 * observations field are synced by hand with event handlers. A flag stops the radio group's own
 * change event from writing back while the code is only showing the stored value.
 */
using Android.Views;
using Android.Widget;
using TelvaLin.Coach.Core.Helpers;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Enums;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Droid.ViewHolders;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    /// <summary>
    /// Report page of a physical report detail: the edit form of the report's physical evaluation
    /// and its observations. Number fields are bound two-way to the view model's report through the
    /// Core converters (an empty field is an empty value); the save button runs the callback the
    /// activity hands over.
    /// </summary>
    public class PhysicalReportDetailsReportViewHolder : BaseViewHolder
    {
        #region Variables
        /// <summary>
        /// These editable fields each map to one property of the evaluation, through a binding made
        /// in UpdateBindings.
        /// </summary>
        readonly EditText resistanceEditText;
        readonly EditText spontaneousStrengthEditText;
        readonly EditText angularTraverseSpeedEditText;
        readonly EditText verticalImpulsionEditText;
        readonly EditText physicalCapacityEditText;
        readonly EditText physicalAptitudeEditText;
        readonly EditText powerEditText;
        readonly EditText yoYoResistanceEditText;
        readonly EditText leftFlexibilityEditText;
        readonly EditText rightFlexibilityEditText;
        readonly EditText flexibilityEditText;
        readonly EditText linearVelocity10EditText;
        readonly EditText linearVelocity30EditText;
        readonly EditText maximumLeftLegStrengthEditText;
        readonly EditText maximumRightLegStrengthEditText;
        /// <summary>
        /// Labels for figures computed from other values; they are shown and never edited.
        /// </summary>
        readonly TextView differenceMaxLegStrengthTextView;
        readonly EditText leftLegStrengthProductionRateEditText;
        readonly EditText rightLegStrengthProductionRateEditText;
        readonly TextView differenceTPFTextView;
        readonly EditText supineEditText;
        readonly EditText squatJumpEditText;
        readonly EditText counterMovementJumpEditText;
        readonly TextView jumpRatioTextView;
        readonly EditText agilityEditText;
        readonly EditText powerSquatEditText;
        readonly EditText finalNotesEditText;
        readonly RadioGroup adductorsFlexibilityRadioGroup;
        readonly EditText observationsEditText;
        readonly Button saveReportButton;

        /// <summary>
        /// Set by UpdateBindings and read by the radio and text handlers, which do nothing while it
        /// or its report is null.
        /// </summary>
        PhysicalDetailViewModel viewModel;
        /// <summary>
        /// True only while ShowAdductorsFlexibility is checking a button, so the CheckedChange
        /// raised by that call is ignored.
        /// </summary>
        bool showingAdductorsFlexibility;
        #endregion

        #region Constructors
        /// <summary>
        /// Views are looked up once here; UpdateBindings only rebinds them, so a recycled holder
        /// keeps the same view references.
        /// </summary>
        public PhysicalReportDetailsReportViewHolder(View itemView) : base(itemView)
        {
            resistanceEditText = itemView.FindViewById<EditText>(Resource.Id.resistanceEditText);
            spontaneousStrengthEditText = itemView.FindViewById<EditText>(Resource.Id.spontaneousStrengthEditText);
            angularTraverseSpeedEditText = itemView.FindViewById<EditText>(Resource.Id.angularTraverseSpeedEditText);
            verticalImpulsionEditText = itemView.FindViewById<EditText>(Resource.Id.verticalImpulsionEditText);
            physicalCapacityEditText = itemView.FindViewById<EditText>(Resource.Id.physicalCapacityEditText);
            physicalAptitudeEditText = itemView.FindViewById<EditText>(Resource.Id.physicalAptitudeEditText);
            powerEditText = itemView.FindViewById<EditText>(Resource.Id.powerEditText);
            yoYoResistanceEditText = itemView.FindViewById<EditText>(Resource.Id.yoYoResistanceEditText);
            leftFlexibilityEditText = itemView.FindViewById<EditText>(Resource.Id.leftFlexibilityEditText);
            rightFlexibilityEditText = itemView.FindViewById<EditText>(Resource.Id.rightFlexibilityEditText);
            flexibilityEditText = itemView.FindViewById<EditText>(Resource.Id.flexibilityEditText);
            linearVelocity10EditText = itemView.FindViewById<EditText>(Resource.Id.linearVelocity10EditText);
            linearVelocity30EditText = itemView.FindViewById<EditText>(Resource.Id.linearVelocity30EditText);
            maximumLeftLegStrengthEditText = itemView.FindViewById<EditText>(Resource.Id.maximumLeftLegStrengthEditText);
            maximumRightLegStrengthEditText = itemView.FindViewById<EditText>(Resource.Id.maximumRightLegStrengthEditText);
            differenceMaxLegStrengthTextView = itemView.FindViewById<TextView>(Resource.Id.differenceMaxLegStrengthTextView);
            leftLegStrengthProductionRateEditText = itemView.FindViewById<EditText>(Resource.Id.leftLegStrengthProductionRateEditText);
            rightLegStrengthProductionRateEditText = itemView.FindViewById<EditText>(Resource.Id.rightLegStrengthProductionRateEditText);
            differenceTPFTextView = itemView.FindViewById<TextView>(Resource.Id.differenceTPFTextView);
            supineEditText = itemView.FindViewById<EditText>(Resource.Id.supineEditText);
            squatJumpEditText = itemView.FindViewById<EditText>(Resource.Id.squatJumpEditText);
            counterMovementJumpEditText = itemView.FindViewById<EditText>(Resource.Id.counterMovementJumpEditText);
            jumpRatioTextView = itemView.FindViewById<TextView>(Resource.Id.jumpRatioTextView);
            agilityEditText = itemView.FindViewById<EditText>(Resource.Id.agilityEditText);
            powerSquatEditText = itemView.FindViewById<EditText>(Resource.Id.powerSquatEditText);
            finalNotesEditText = itemView.FindViewById<EditText>(Resource.Id.finalNotesEditText);
            adductorsFlexibilityRadioGroup = itemView.FindViewById<RadioGroup>(Resource.Id.adductorsFlexibilityRadioGroup);
            observationsEditText = itemView.FindViewById<EditText>(Resource.Id.observationsEditText);
            saveReportButton = itemView.FindViewById<Button>(Resource.Id.saveReportButton);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Binds the form to the view model's current report, replacing the bindings of an earlier
        /// call; onSave runs when the save button is tapped.
        /// </summary>
        public void UpdateBindings(PhysicalDetailViewModel viewModel, Func<Task> onSave)
        {
            // Before the new report is bound, the earlier bindings are cleaned and both
            // hand-written handlers are removed. Because the handlers are removed before they are
            // added again, repeated calls leave exactly one subscription of each.
            Clean();
            adductorsFlexibilityRadioGroup.CheckedChange -= AdductorsFlexibilityRadioGroup_CheckedChange;
            observationsEditText.TextChanged -= ObservationsEditText_TextChanged;
            // Stored for the handlers, which read the report when an event fires rather than when
            // the binding is set up.
            this.viewModel = viewModel;

            // These values are plain ints, so an emptied field is stored as 0 (see BindInt).
            bindings.Add(BindInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.Resistance, resistanceEditText));
            bindings.Add(BindInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.SpontaneousStrength, spontaneousStrengthEditText));
            bindings.Add(BindInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.AngularTraverseSpeed, angularTraverseSpeedEditText));
            bindings.Add(BindInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.VerticalImpulsion, verticalImpulsionEditText));
            bindings.Add(BindInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.PhysicalCapacity, physicalCapacityEditText));
            bindings.Add(BindInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.PhysicalAptitude, physicalAptitudeEditText));
            bindings.Add(BindInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.Power, powerEditText));

            // Nullable ints: an emptied field clears the value to null.
            bindings.Add(BindNullableInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.YoYoResistance, yoYoResistanceEditText));
            bindings.Add(BindNullableInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.LeftFlexibility, leftFlexibilityEditText));
            bindings.Add(BindNullableInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.RightFlexibility, rightFlexibilityEditText));
            bindings.Add(BindNullableInt(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.Flexibility, flexibilityEditText));

            // Decimal measurements, stored as nullable values through the decimal converter.
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.LinearVelocity10, linearVelocity10EditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.LinearVelocity30, linearVelocity30EditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.MaximumLeftLegStrength, maximumLeftLegStrengthEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.MaximumRightLegStrength, maximumRightLegStrengthEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.LeftLegStrengthProductionRate, leftLegStrengthProductionRateEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.RightLegStrengthProductionRate, rightLegStrengthProductionRateEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.Supine, supineEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.SquatJump, squatJumpEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.CounterMovementJump, counterMovementJumpEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.Agility, agilityEditText));
            bindings.Add(BindDecimal(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.PowerSquat, powerSquatEditText));

            // The derived figures follow the values they come from and are not edited.
            bindings.Add(BindDerived(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.DifferenceMaxLegStrength, differenceMaxLegStrengthTextView));
            // These bindings are one-way, so the labels update when the source raises a change and
            // their text is never read back.
            bindings.Add(BindDerived(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.DifferenceTPF, differenceTPFTextView));
            bindings.Add(BindDerived(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.JumpRatio, jumpRatioTextView));

            // Free text needs no converter, so it is bound two-way directly.
            bindings.Add(this.SetBinding(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.FinalNotes, () => finalNotesEditText.Text, BindingMode.TwoWay));

            // No target is given here, so the binding only calls ShowAdductorsFlexibility when the
            // source changes; the radio group is then updated by hand.
            bindings.Add(this.SetBinding(() => viewModel.InternalReport.PeriodicPhysicalEvaluation.AdductorsFlexibility)
                .WhenSourceChanges(ShowAdductorsFlexibility));
            // The user's choice goes back through this handler, because the radio group has no
            // text property to bind.
            adductorsFlexibilityRadioGroup.CheckedChange += AdductorsFlexibilityRadioGroup_CheckedChange;

            // Observations is a plain field of the report (no change notification): it is shown
            // once and written back as it is typed.
            observationsEditText.Text = viewModel.InternalReport?.Observations;
            // The handler is added after the field is filled, so filling it does not write the
            // same text back into the report.
            observationsEditText.TextChanged += ObservationsEditText_TextChanged;

            // The callback is captured fresh on each call, so the button runs the onSave of the
            // latest UpdateBindings.
            SetClick(saveReportButton, async (sender, e) => await onSave());
        }

        /// <summary>
        /// For example, typing "12" stores 12; clearing the field gives null from the converter,
        /// and GetValueOrDefault turns that into 0.
        /// </summary>
        private Binding BindInt(Expression<Func<int>> value, EditText field)
        {
            // An emptied field stores 0, as these values cannot be empty.
            return this.SetBinding(value, () => field.Text, BindingMode.TwoWay)
                .ConvertSourceToTarget(number => IntNullableStringConverter.Convert(number))
                .ConvertTargetToSource(text => IntNullableStringConverter.Convert(text).GetValueOrDefault());
        }

        /// <summary>
        /// The same two-way pair as BindInt, but null goes through unchanged, so an empty field and
        /// an unset value match each other.
        /// </summary>
        private Binding BindNullableInt(Expression<Func<int?>> value, EditText field)
        {
            return this.SetBinding(value, () => field.Text, BindingMode.TwoWay)
                .ConvertSourceToTarget(number => IntNullableStringConverter.Convert(number))
                .ConvertTargetToSource(text => IntNullableStringConverter.Convert(text));
        }

        /// <summary>
        /// Parsing and formatting are left to the Core DecimalNullableStringConverter in both
        /// directions.
        /// </summary>
        private Binding BindDecimal(Expression<Func<decimal?>> value, EditText field)
        {
            return this.SetBinding(value, () => field.Text, BindingMode.TwoWay)
                .ConvertSourceToTarget(number => DecimalNullableStringConverter.Convert(number))
                .ConvertTargetToSource(text => DecimalNullableStringConverter.Convert(text));
        }

        /// <summary>
        /// The default binding mode is used, so the label only displays the value and formats it
        /// with Convert2Decimals.
        /// </summary>
        private Binding BindDerived(Expression<Func<decimal?>> value, TextView label)
        {
            return this.SetBinding(value, () => label.Text)
                .ConvertSourceToTarget(number => DecimalNullableStringConverter.Convert2Decimals(number));
        }

        /// <summary>
        /// Reads the stored value through the null-conditional chain, so a missing report or
        /// evaluation reaches the converter as null.
        /// </summary>
        private void ShowAdductorsFlexibility()
        {
            var adductorsFlexibility = AdductorsFlexibilityToNullabelIntConverter.Convert(viewModel.InternalReport?.PeriodicPhysicalEvaluation?.AdductorsFlexibility);
            // Checking a button here shows the value; it is not the user's choice to write back.
            showingAdductorsFlexibility = true;
            // Able and Unfit each check their button; NotSet and any other result clear the group.
            switch (adductorsFlexibility)
            {
                case AdductorsFlexibility.Able:
                    adductorsFlexibilityRadioGroup.Check(Resource.Id.adductorsFlexibilityAbleRadioButton);
                    break;
                case AdductorsFlexibility.Unfit:
                    adductorsFlexibilityRadioGroup.Check(Resource.Id.adductorsFlexibilityUnfitRadioButton);
                    break;
                default:
                    adductorsFlexibilityRadioGroup.ClearCheck();
                    break;
            }
            // Reset right after Check or ClearCheck, because RadioGroup raises CheckedChange
            // synchronously inside those calls.
            showingAdductorsFlexibility = false;
        }

        /// <summary>
        /// Writes the user's choice into the evaluation unless the change came from
        /// ShowAdductorsFlexibility or there is no evaluation.
        /// </summary>
        private void AdductorsFlexibilityRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            var evaluation = viewModel?.InternalReport?.PeriodicPhysicalEvaluation;
            if (showingAdductorsFlexibility || evaluation == null)
                return;

            // After ClearCheck, CheckedId is -1; -1 matches neither button, so the value becomes
            // NotSet.
            var adductorsFlexibility = e.CheckedId == Resource.Id.adductorsFlexibilityAbleRadioButton ? AdductorsFlexibility.Able
                : e.CheckedId == Resource.Id.adductorsFlexibilityUnfitRadioButton ? AdductorsFlexibility.Unfit
                : AdductorsFlexibility.NotSet;
            // The enum is converted back to the stored form, the reverse of the conversion in
            // ShowAdductorsFlexibility.
            evaluation.AdductorsFlexibility = AdductorsFlexibilityToNullabelIntConverter.Convert(adductorsFlexibility);
        }

        /// <summary>
        /// Each text change copies the whole field into the report, so the report always holds what
        /// is on screen.
        /// </summary>
        private void ObservationsEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (viewModel?.InternalReport != null)
                viewModel.InternalReport.Observations = observationsEditText.Text;
        }
        #endregion
    }
}
