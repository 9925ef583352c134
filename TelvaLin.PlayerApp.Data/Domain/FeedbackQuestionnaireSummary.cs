/*
 * Summarises a questionnaire and picks its display colour from whether it was answered and when it
 * started.
 */
using System;
using TelvaLin.PlayerApp.Data.Resources;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class FeedbackQuestionnaireSummary
    {
        public Guid QuestionnaireId { get; set; }
        public string QuestionnaireName { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public bool IsAnswerd { get; set; }

        public string QuestionnaireColor
        {
            get
            {
                if (IsAnswerd)
                {
                    //verde
                    return LanronexPlayerColors.QuestionnairesColors.Done;
                }

                if (StartDateTime < DateTime.Today)
                {
                    //vermelho
                    return LanronexPlayerColors.QuestionnairesColors.Overdue;
                }

                //amarelo
                return LanronexPlayerColors.QuestionnairesColors.ToDo;
            }
        }
    }
}
