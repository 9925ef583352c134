/*
 * Holds one player's internal report for a season, with a physical evaluation object that raises
 * change notifications. Only replacing PeriodicPhysicalEvaluation raises this report's
 * PropertyChanged. Edits inside the evaluation fire on the evaluation's own event, and assigning
 * the public fields raises nothing.
 */
using System;
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Domain
{
    public class InternalReport : INotifyPropertyChanged
    {

        public Guid Id;
        public Guid PlayerId;
        public Guid SeasonId;
        public DateTime CreationDate;

        private InternalReportPhysicalEvaluation periodicPhysicalEvaluation;

        public InternalReportPhysicalEvaluation PeriodicPhysicalEvaluation
        {
            get => periodicPhysicalEvaluation;
            set
            {
                periodicPhysicalEvaluation = value;
                OnPropertyChanged(nameof(PeriodicPhysicalEvaluation));
            }
        }

        public string Observations;

        public PlayerSummary PlayerSummary;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
