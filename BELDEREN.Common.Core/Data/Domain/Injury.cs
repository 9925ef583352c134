using BELDEREN.Common.Core.Enums;

namespace BELDEREN.Common.Core.Data.Domain
{
    /// <summary>
    /// A pain the player marked on the body figure: the zone and whether it is on the back view.
    /// </summary>
    public class Injury
    {
        #region Properties
        public InjuryZone InjuryZone { get; }

        /// <summary>
        /// True for the back view of the body, false for the front.
        /// </summary>
        public bool IsBack { get; }
        #endregion

        #region Constructors
        public Injury(InjuryZone injuryZone, bool isBack)
        {
            InjuryZone = injuryZone;
            IsBack = isBack;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The injury as a questionnaire answer; the zone goes by its name.
        /// </summary>
        public InjuryAnswer GetQuestionnaireAnswer()
        {
            return new InjuryAnswer { PainZone = InjuryZone.ToString(), IsBack = IsBack };
        }
        #endregion

        /// <summary>
        /// An injury as stored in a questionnaire answer.
        /// </summary>
        public class InjuryAnswer
        {
            public string PainZone { get; set; }
            public bool IsBack { get; set; }
        }
    }
}
