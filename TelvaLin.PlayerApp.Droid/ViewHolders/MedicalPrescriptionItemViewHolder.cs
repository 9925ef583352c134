/*
 * Fills a prescription row with its designation, date interval, dosage and notes. The constructor
 * caches the four text views, and SetHolder overwrites each of them on every bind.
 */
using System;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class MedicalPrescriptionItemViewHolder : BaseViewHolder
    {
        #region Views

        readonly TextView designation;
        readonly TextView dateInterval;
        readonly TextView dosageText;
        readonly TextView additionalNotesText;

        #endregion

        public MedicalPrescriptionItemViewHolder(View itemView) : base(itemView)
        {
            designation = itemView.FindViewById<TextView>(Resource.Id.designation);
            dateInterval = itemView.FindViewById<TextView>(Resource.Id.dateInterval);
            dosageText = itemView.FindViewById<TextView>(Resource.Id.dosageText);
            additionalNotesText = itemView.FindViewById<TextView>(Resource.Id.observationsDescription);
        }

        public void SetHolder(Prescription item)
        {
            designation.Text = item.Designation;

            // A two-digit day and month, then a four-digit year, joined by literal dashes,
            // whatever the device's usual date order.
            var startDate = item.StartDate.ToString("dd-MM-yyyy");
            var endDate = item.EndDate.ToString("dd-MM-yyyy");

            // The dates are the first and second format arguments of the interval string resource,
            // which rehabilitation plan rows also use.
            dateInterval.Text = string.Format(dateInterval.Context.GetString(Resource.String.medical_data_training_interval), startDate, endDate);

            dosageText.Text = item.Dosage;

            additionalNotesText.Text = item.AdditionalNotes;
        }
    }
}
