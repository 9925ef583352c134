/*
 * Stores one physical evaluation of a player as change-notifying measurements and derives three
 * comparison values from pairs of them. Every measurement setter stores its value and calls
 * OnPropertyChanged. That method sets DataChanged to true before the event and back to false after
 * it, so a listener can tell an edit is in progress. Setters of inputs to a derived value also
 * announce the derived name, so bound views refresh DifferenceMaxLegStrength, DifferenceTPF and
 * JumpRatio. Those three are computed on each read and have no backing field.
 */
using System;
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Domain
{
    public class InternalReportPhysicalEvaluation : INotifyPropertyChanged
    {

        /// <summary>
        /// OnPropertyChanged sets this true before raising and false afterwards, so it reads false
        /// once each setter call returns.
        /// </summary>
        private bool dataChanged;

        public Guid Id { get; set; }

        public Guid InternalTrainingEvaluationId { get; set; }

        /// <summary>
        /// Raises PropertyChanged directly instead of through OnPropertyChanged, because
        /// OnPropertyChanged assigns DataChanged itself and calling it from here would recurse
        /// without end.
        /// </summary>
        public bool DataChanged
        {
            get => dataChanged;
            set
            {
                dataChanged = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DataChanged)));
            }
        }


        /// <summary>
        /// The plain int fields default to 0 and the nullable fields to null, so an unmeasured
        /// nullable value stays distinct from a zero reading while the int ones cannot.
        /// </summary>
        private int resistance;
        private int spontaneousStrength;
        private int angularTraverseSpeed;
        private int verticalImpulsion;
        private int physicalCapacity;
        private int? yoYoResistance;
        private int? leftFlexibility;
        private int? rightFlexibility;
        private int? flexibility;
        private decimal? linearVelocity10;
        private decimal? linearVelocity30;
        private decimal? maximumLeftLegStrength;
        private decimal? maximumRightLegStrength;
        private decimal? leftLegStrengthProductionRate;
        private decimal? rightLegStrengthProductionRate;
        private decimal? supine;
        private decimal? squatJump;
        private decimal? counterMovementJump;
        private int physicalAptitude;
        private int power;
        private decimal? agility;
        private int? adductorsFlexibility;
        private decimal? powerSquat;
        private string finalNotes;

        public int Resistance
        {
            get => resistance;
            set
            {
                resistance = value;
                OnPropertyChanged(nameof(Resistance));
            }
        }

        public int SpontaneousStrength
        {
            get => spontaneousStrength;
            set
            {
                spontaneousStrength = value;
                OnPropertyChanged(nameof(SpontaneousStrength));
            }
        }

        public int AngularTraverseSpeed
        {
            get => angularTraverseSpeed;
            set
            {
                angularTraverseSpeed = value;
                OnPropertyChanged(nameof(AngularTraverseSpeed));
            }
        }

        public int VerticalImpulsion
        {
            get => verticalImpulsion;
            set
            {
                verticalImpulsion = value;
                OnPropertyChanged(nameof(VerticalImpulsion));
            }
        }

        public int PhysicalCapacity
        {
            get => physicalCapacity;
            set
            {
                physicalCapacity = value;
                OnPropertyChanged(nameof(PhysicalCapacity));
            }
        }

        public int? YoYoResistance
        {
            get => yoYoResistance;
            set
            {
                yoYoResistance = value;
                OnPropertyChanged(nameof(YoYoResistance));
            }
        }

        public int? LeftFlexibility
        {
            get => leftFlexibility;
            set
            {
                leftFlexibility = value;
                OnPropertyChanged(nameof(LeftFlexibility));
            }
        }

        public int? RightFlexibility
        {
            get => rightFlexibility;
            set
            {
                rightFlexibility = value;
                OnPropertyChanged(nameof(RightFlexibility));
            }
        }

        public int? Flexibility
        {
            get => flexibility;
            set
            {
                flexibility = value;
                OnPropertyChanged(nameof(Flexibility));
            }
        }

        public decimal? LinearVelocity10
        {
            get => linearVelocity10;
            set
            {
                linearVelocity10 = value;
                OnPropertyChanged(nameof(LinearVelocity10));
            }
        }

        public decimal? LinearVelocity30
        {
            get => linearVelocity30;
            set
            {
                linearVelocity30 = value;
                OnPropertyChanged(nameof(LinearVelocity30));
            }
        }



        /// <summary>
        /// Left minus right maximum leg strength. It is null only when both sides are missing;
        /// otherwise a missing side counts as 0. Example: left 120 and right 110 give 10, and left
        /// 120 with right null gives 120.
        /// </summary>
        public decimal? DifferenceMaxLegStrength
        {
            get
            {
                if (!MaximumLeftLegStrength.HasValue && !MaximumRightLegStrength.HasValue)
                    return null;

                return MaximumLeftLegStrength.GetValueOrDefault() - MaximumRightLegStrength.GetValueOrDefault();
            }
        }

        public decimal? MaximumLeftLegStrength
        {
            get => maximumLeftLegStrength;
            set
            {
                maximumLeftLegStrength = value;
                OnPropertyChanged(nameof(MaximumLeftLegStrength));
                // Raised after the stored value changes so bindings re-read the computed
                // difference; without it, displayed differences would stay stale.
                OnPropertyChanged(nameof(DifferenceMaxLegStrength));
            }
        }

        public decimal? MaximumRightLegStrength
        {
            get { return maximumRightLegStrength; }
            set
            {
                maximumRightLegStrength = value;
                OnPropertyChanged(nameof(MaximumRightLegStrength));
                // Same notification pair as the left side. Each setter call yields six events,
                // because each OnPropertyChanged call also toggles DataChanged twice.
                OnPropertyChanged(nameof(DifferenceMaxLegStrength));
            }
        }

        /// <summary>
        /// Left minus right strength production rate, with the same null rule as
        /// DifferenceMaxLegStrength: null only when both rates are null. Example: 8.5 and 7.0 give
        /// 1.5.
        /// </summary>
        public decimal? DifferenceTPF
        {
            get
            {
                if (!LeftLegStrengthProductionRate.HasValue && !RightLegStrengthProductionRate.HasValue)
                    return null;

                return LeftLegStrengthProductionRate.GetValueOrDefault() - RightLegStrengthProductionRate.GetValueOrDefault();
            }
        }

        public decimal? LeftLegStrengthProductionRate
        {
            get => leftLegStrengthProductionRate;
            set
            {
                leftLegStrengthProductionRate = value;
                OnPropertyChanged(nameof(LeftLegStrengthProductionRate));
                OnPropertyChanged(nameof(DifferenceTPF));
            }
        }

        public decimal? RightLegStrengthProductionRate
        {
            get => rightLegStrengthProductionRate;
            set
            {
                rightLegStrengthProductionRate = value;
                OnPropertyChanged(nameof(RightLegStrengthProductionRate));
                OnPropertyChanged(nameof(DifferenceTPF));
            }
        }

        public decimal? Supine
        {
            get => supine;
            set
            {
                supine = value;
                OnPropertyChanged(nameof(Supine));
            }
        }

        public decimal? SquatJump
        {
            get => squatJump;
            set
            {
                squatJump = value;
                OnPropertyChanged(nameof(SquatJump));
                OnPropertyChanged(nameof(JumpRatio));
            }
        }

        public decimal? CounterMovementJump
        {
            get => counterMovementJump;
            set
            {
                counterMovementJump = value;
                OnPropertyChanged(nameof(CounterMovementJump));
                OnPropertyChanged(nameof(JumpRatio));
            }
        }
        /// <summary>
        /// Percentage by which CounterMovementJump exceeds SquatJump, computed as
        /// CounterMovementJump * 100 / SquatJump - 100. Returns null when SquatJump is null or
        /// zero, which also keeps the division from throwing DivideByZeroException. A missing
        /// CounterMovementJump counts as 0 and gives -100. Example: SquatJump 40 and
        /// CounterMovementJump 44 give 4400 / 40 - 100 = 10.
        /// </summary>
        public decimal? JumpRatio
        {
            get
            {
                int ratio = 100;

                if (!SquatJump.HasValue || SquatJump.Value == 0)
                    return null;

                return ((CounterMovementJump.GetValueOrDefault() * 100) / SquatJump) - ratio;
            }
        }

        public int PhysicalAptitude
        {
            get => physicalAptitude;
            set
            {
                physicalAptitude = value;
                OnPropertyChanged(nameof(PhysicalAptitude));
            }
        }

        public int Power
        {
            get => power;
            set
            {
                power = value;
                OnPropertyChanged(nameof(Power));
            }
        }

        public decimal? Agility
        {
            get => agility;
            set
            {
                agility = value;
                OnPropertyChanged(nameof(Agility));
            }
        }

        public int? AdductorsFlexibility
        {
            get => adductorsFlexibility;
            set
            {
                adductorsFlexibility = value;
                OnPropertyChanged(nameof(AdductorsFlexibility));
            }
        }

        public decimal? PowerSquat
        {
            get => powerSquat;
            set
            {
                powerSquat = value;
                OnPropertyChanged(nameof(PowerSquat));
            }
        }

        public string FinalNotes
        {
            get => finalNotes;
            set
            {
                finalNotes = value;
                OnPropertyChanged(nameof(FinalNotes));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Order matters: DataChanged goes true and notifies, then the named property notifies,
        /// then DataChanged goes false and notifies again. Each call therefore raises three events,
        /// and listeners of the named property observe DataChanged as true.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            DataChanged = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            // Resetting here means DataChanged never stays true after a setter returns, so it
            // cannot be polled later to detect earlier edits.
            DataChanged = false;
        }

    }

}
