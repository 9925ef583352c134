/*
 * Defines the localised texts a player language carries, grouped into one class per screen area
 * and exposed through PlayerLanguage as an ILanguage. Every group is a set of string properties.
 * Only TrainingFeelings derives from BaseLabel, so it is the one group whose texts can also be
 * fetched by property name at run time.
 */
using BELDEREN.Common.Core.Interfaces;

namespace TelvaLin.PlayerApp.Data.Domain
{
    /// <summary>
    /// Each property holds one group of texts, and a group left unset stays null.
    /// </summary>
    public class PlayerLanguage : ILanguage
    {
        public Label Label { get; set; }

        public BtnLabel BtnLabel { get; set; }

        /// <summary>
        /// The property name ViewNameLabel differs from its type name ViewName, unlike the other
        /// groups.
        /// </summary>
        public ViewName ViewNameLabel { get; set; }

        public TxtLabel TxtLabel { get; set; }

        public TxtQuestion TxtQuestion { get; set; }

        public Meals Meals { get; set; }

        public SportScience SportScience { get; set; }

        public TrainingFeelings TrainingFeelings { get; set; }

        public MedicalPrescription MedicalPrescription { get; set; }

        public InjuryZones InjuryZones { get; set; }

        public HealthConnect HealthConnect { get; set; }
    }

    /// <summary>
    /// Lets derived label groups look up a text by its property name, for callers that hold the
    /// name as data.
    /// </summary>
    public class BaseLabel
    {
        /// <summary>
        /// Reflection finds the public instance property on the runtime type, so
        /// GetPropValue("Easy") on a TrainingFeelings returns its Easy text. The match is
        /// case-sensitive. An unknown name makes GetProperty return null and the call throws, and a
        /// property that is not a string fails the cast.
        /// </summary>
        public string GetPropValue(string propName)
        {
            return (string)this.GetType().GetProperty(propName).GetValue(this, null);
        }
    }

    #region Label

    public class Label
    {
        public string ShortDate { get; set; }
        public string DateInterval { get; set; }
        public string PageXInY { get; set; }
    }

    /// <summary>
    /// Button texts; Submit is its only entry.
    /// </summary>
    public class BtnLabel
    {
        public string Submit { get; set; }
    }

    /// <summary>
    /// Texts keyed by view name, reached through PlayerLanguage.ViewNameLabel.
    /// </summary>
    public class ViewName
    {
        public string Agenda { get; set; }
        public string PlayerWellBeing { get; set; }
        public string TrainingSession { get; set; }
        public string NutritionalPlan { get; set; }
        public string RehabilitationPlan { get; set; }
        public string MedicalPrescription { get; set; }
        public string SportScience { get; set; }
        public string Trainings { get; set; }
        public string Questionnaires { get; set; }
        public string Health { get; set; }
        public string ManageConnections { get; set; }
    }

    /// <summary>
    /// Screen texts for sleep times, the daily schedule, nutrition, pain, body temperature,
    /// rehabilitation and questionnaires.
    /// </summary>
    public class TxtLabel
    {
        public string HowWasYourSleep { get; set; }
        public string YourSleepTime { get; set; }
        public string YouFellAsleepAt { get; set; }
        public string YouWokeUpAt { get; set; }
        public string HourFormat { get; set; }
        public string Team { get; set; }
        public string ScheduleOfDay { get; set; }
        public string NoActivities { get; set; }
        public string NoNutritionalPlansFor { get; set; }
        public string PainListTitle { get; set; }
        public string PainView { get; set; }
        public string BodyTemperature { get; set; }
        public string Rehabilitation { get; set; }
        public string Maintenance { get; set; }
        public string NoQuestionnaries { get; set; }
        public string QuestionnarieSent { get; set; }
    }

    /// <summary>
    /// Prompts for the well-being questionnaire items, from sleep quality to observations, plus a
    /// hint text for the observations field.
    /// </summary>
    public class TxtQuestion
    {
        public string SleepQuality { get; set; }
        public string ReadinessToTrain { get; set; }
        public string Soreness { get; set; }
        public string Stress { get; set; }
        public string Mood { get; set; }
        public string Urine { get; set; }
        public string UrineColor { get; set; }
        public string Observations { get; set; }
        public string ObservationsHint { get; set; }
    }

    /// <summary>
    /// One text per meal slot of a day, from breakfast to supper.
    /// </summary>
    public class Meals
    {
        public string Breakfast { get; set; }
        public string MidMorning { get; set; }
        public string Lunch { get; set; }
        public string Optional { get; set; }
        public string AfternoonSnack { get; set; }
        public string Dinner { get; set; }
        public string Supper { get; set; }
    }

    /// <summary>
    /// Texts for the sport science screens: training and game statistic captions, tab names and
    /// chart labels.
    /// </summary>
    public class SportScience
    {
        public string AverageIntensity { get; set; }
        public string TotalTrainings { get; set; }
        public string DistanceTraveled { get; set; }
        public string HighestSpeed { get; set; }
        public string AverageSpeed { get; set; }
        public string HeartRate { get; set; }
        public string Minutes { get; set; }
        public string Goals { get; set; }
        public string Assists { get; set; }
        public string Touches { get; set; }
        public string Passes { get; set; }
        public string AttemptsOnTarget { get; set; }
        public string EarnedDuels { get; set; }
        public string BallLosses { get; set; }
        public string Faults { get; set; }
        public string FoulsSuffered { get; set; }
        public string YellowCards { get; set; }
        public string RedCards { get; set; }
        public string LastGame { get; set; }
        public string HeatMap { get; set; }
        public string GameTab { get; set; }
        public string TrainingTab { get; set; }
        public string Power { get; set; }
        public string Physical { get; set; }
        public string Strength { get; set; }
        public string Speed { get; set; }
        public string Impulsion { get; set; }
        public string Ball { get; set; }
        public string Action { get; set; }
        public string Fault { get; set; }
        public string Statistics { get; set; }
        public string Chart { get; set; }
    }

    /// <summary>
    /// Seven effort levels from VeryEasy to MaximumLimit. Because this class derives from
    /// BaseLabel, renaming a property breaks any GetPropValue call that passes the old name.
    /// </summary>
    public class TrainingFeelings : BaseLabel
    {
        public string VeryEasy { get; set; }
        public string Easy { get; set; }
        public string Moderated { get; set; }
        public string Strong { get; set; }
        public string VeryStrong { get; set; }
        public string Maximum { get; set; }
        public string MaximumLimit { get; set; }
    }

    /// <summary>
    /// Captions for a medical prescription, one per field of Prescription apart from the creator
    /// fields.
    /// </summary>
    public class MedicalPrescription
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Designation { get; set; }
        public string Dosage { get; set; }
        public string AdditionalNotes { get; set; }
    }

    /// <summary>
    /// One display text per body zone, with left and right sides listed separately.
    /// </summary>
    public class InjuryZones
    {
        public string Abdomen { get; set; }
        public string Back { get; set; }
        public string Chest { get; set; }
        public string Head { get; set; }
        public string LeftAnkle { get; set; }
        public string LeftArm { get; set; }
        public string LeftElbow { get; set; }
        public string LeftFoot { get; set; }
        public string LeftForeArm { get; set; }
        public string LeftHand { get; set; }
        public string LeftKnee { get; set; }
        public string LeftLeg { get; set; }
        public string LeftThigh { get; set; }
        public string LeftShoulder { get; set; }
        public string LowerBack { get; set; }
        public string Neck { get; set; }
        public string PelvicZone { get; set; }
        public string RightAnkle { get; set; }
        public string RightArm { get; set; }
        public string RightElbow { get; set; }
        public string RightFoot { get; set; }
        public string RightForeArm { get; set; }
        public string RightHand { get; set; }
        public string RightKnee { get; set; }
        public string RightLeg { get; set; }
        public string RightShoulder { get; set; }
        public string RightThigh { get; set; }
    }

    /// <summary>
    /// Texts for linking the app to a health data service such as Google Fit or HealthKit, and for
    /// showing connection state and last update.
    /// </summary>
    public class HealthConnect
    {
        public string GoogleFit { get; set; }
        public string HealthKit { get; set; }
        public string ConnectToApp { get; set; }
        public string ConnectionConsentDescription { get; set; }
        public string IsNowConnectedToApp { get; set; }
        public string ConnectedToApp { get; set; }
        public string LastUpdate { get; set; }
    }

    #endregion
}
