/*
 * Holds a feedback question with every setting non-nullable, as produced by
 * FeedbackQuestion.ConvertToModel, and is the base of BodyInjuriesFeedbackQuestion. Answer stays
 * raw text, which for human-body questions is ';'-separated JSON injury items.
 */
using System;
using TelvaLin.PlayerApp.Data.Enums;
using BELDEREN.Common.Core.Enums;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class FeedbackQuestionModel
    {
        public int Order { get; set; }
        public Guid QuestionId { get; set; }
        public string Question { get; set; }
        public FeedbackQuestionDataType InputType { get; set; }
        public int MinExtremity { get; set; }
        public int MaxExtremity { get; set; }
        public bool HasTextBox { get; set; }
        public int LowerLimit { get; set; }
        public int UpperLimit { get; set; }
        public bool IsInvertedLimit { get; set; }
        public string Answer { get; set; }
        public string Observations { get; set; }
        public string Description { get; set; }
    }
}
