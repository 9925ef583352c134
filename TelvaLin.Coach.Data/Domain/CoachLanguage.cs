/*
 * Groups the localized text labels for coach screens into nested label classes, and the ILanguage
 * implementation holds one instance of each. Each nested class is a set of string properties. The
 * four top-level properties are null until assigned, so they must be filled before any label is
 * read through them.
 */
using BELDEREN.Common.Core.Interfaces;

namespace TelvaLin.Coach.Data.Domain
{
    public class CoachLanguage : ILanguage
    {
        public class ViewName
        {
            public string Agenda { get; set; }
            public string Training { get; set; }
            public string Physical { get; set; }
            public string WellBeing { get; set; }
            public string SquadMedical { get; set; }
        }

        public class Training
        {
            public string TrainingUnit { get; set; }
        }

        public class Medical
        {
            public string FitToPlay { get; set; }
            public string Rest { get; set; }
            public string PartialTraining { get; set; }
            public string ReAdaptation { get; set; }
            public string CompleteTraining { get; set; }
        }

        public class DashboardInfo
        {
            public string DateSeparator { get; set; }
        }

        public ViewName ViewNameLabel { get; set; }
        public Training TrainingLabel { get; set; }
        public Medical MedicalLabel { get; set; }
        public DashboardInfo Dashboard { get; set; }
    }
}
