/*
 * Holds one medical prescription: the creator's id and name, its validity dates, designation,
 * dosage and notes.
 */
using System;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class Prescription
    {
        public Guid CreatedBy { get; set; }

        public string CreatedByName { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Designation { get; set; }

        public string Dosage { get; set; }

        public string AdditionalNotes { get; set; }
    }
}
