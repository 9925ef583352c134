/*
 * Holds one questionnaire's id, name, start and end times, and its questions still in
 * FeedbackQuestion form.
 */
using System;
using System.Collections.Generic;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class FeedbackQuestionnaire
    {
        public Guid QuestionnaireId { get; set; }
        public string QuestionnaireName { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public List<FeedbackQuestion> Questions { get; set; }
    }
}
