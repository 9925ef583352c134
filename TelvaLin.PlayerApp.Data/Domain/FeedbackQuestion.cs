/*
 * Carries a feedback question whose settings are optional and converts it to a
 * FeedbackQuestionModel in which every setting has a value.
 */
using System;
using System.Linq;
using TelvaLin.PlayerApp.Data.Enums;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class FeedbackQuestion
    {
        public int Order { get; set; }
        public Guid QuestionId { get; set; }
        public string Question { get; set; }
        public FeedbackQuestionDataType InputType { get; set; }
        public int? MinExtremity { get; set; }
        public int? MaxExtremity { get; set; }
        public bool? HasTextBox { get; set; }
        public int? LowerLimit { get; set; }
        public int? UpperLimit { get; set; }
        public bool? IsInvertedLimit { get; set; }
        public string Answer { get; set; }
        public string Observations { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Each null setting becomes 0 or false, except MinExtremity, which defaults to 1 for Urine
        /// questions and 0 otherwise. IntervalSlider and Urine questions with a blank answer then
        /// take MinExtremity as their answer text. For example, a Urine question with MinExtremity
        /// and Answer both null comes out with MinExtremity 1 and Answer "1".
        /// </summary>
        public FeedbackQuestionModel ConvertToModel()
        {
            var model = new FeedbackQuestionModel
            {
                QuestionId = QuestionId,
                Order = Order,
                InputType = InputType,
                Question = Question,
                MaxExtremity = MaxExtremity ?? 0,
                MinExtremity = MinExtremity ?? (InputType == FeedbackQuestionDataType.Urine ? 1 : 0),
                LowerLimit = LowerLimit ?? 0,
                HasTextBox = HasTextBox ?? false,
                IsInvertedLimit = IsInvertedLimit ?? false,
                UpperLimit = UpperLimit ?? 0,
                Observations = Observations,
                Description = Description,
                Answer = Answer
            };

            var defaultAnswerTypes = new[] { FeedbackQuestionDataType.IntervalSlider, FeedbackQuestionDataType.Urine };

            // Reading model.MinExtremity, not the nullable source, keeps the default answer equal
            // to the defaulted minimum.
            if (defaultAnswerTypes.Contains(InputType) && string.IsNullOrWhiteSpace(Answer))
            {
                model.Answer = model.MinExtremity.ToString();
            }

            return model;
        }
    }
}
