/*
 * Training-unit row for one player. Its nullable absence code is mirrored into an AusenceType enum
 * property, which raises PropertyChanged for bindings.
 */
using System;

using TelvaLin.Coach.Data.Enums;

using System.ComponentModel;

namespace TelvaLin.Coach.Data.Domain.Training
{
    public class TrainingUnitPlayer : INotifyPropertyChanged
    {
        private int? _ausenceType;
        private AusenceType _ausenceTypeEnumValue;
        public Guid Id { get; set; }
        public Guid PlayerId { get; set; }
        public PlayerSummary Player { get; set; }
        public Guid TrainingUnityId { get; set; }
        public bool SpecializedTraining { get; set; }
        public int? SpecializedTrainingTime { get; set; }
        public int? Intensity { get; set; }
        public int? ExpectedIntensity { get; set; }
        public int? AutoEvalIntensity { get; set; }
        /// <summary>
        /// Setting the code also sets the enum property, with null mapped to Present: null gives
        /// Present and 1 gives Injured, and a number with no member, such as 9, is cast as it is.
        /// Setting the enum property directly leaves this code unchanged.
        /// </summary>
        public int? AusenceType { get => _ausenceType;
            set {
                _ausenceType = value;
                this.AusenceTypeEnumValue = (Enums.AusenceType)value.GetValueOrDefault((int)Enums.AusenceType.Present);
            }
        }

        public Enums.AusenceType AusenceTypeEnumValue
        {
            get => _ausenceTypeEnumValue;
            set
            {
                _ausenceTypeEnumValue = value;
                // Raised on every set, even when the value is unchanged.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.AusenceTypeEnumValue)));
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
