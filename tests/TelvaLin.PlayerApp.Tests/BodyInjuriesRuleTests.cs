/*
 * The converter writes a collection of injuries into an answer string, which the feedback
 * question's constructor parses back into its Injuries list.
 */
using System;
using System.Linq;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Enums;
using TelvaLin.PlayerApp.Core.Converters;
using TelvaLin.PlayerApp.Data.Domain;
using Xunit;

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// The body map answer: injuries written by BodyInjuriesConverter are read back by the question.
    /// </summary>
    public class BodyInjuriesRuleTests
    {
        [Fact]
        public void InjuriesRoundTripThroughTheAnswerString()
        {
            var injuries = new FastObservableCollection<Injury>();
            injuries.Add(new Injury(InjuryZone.InferiorLeftKnee, false));
            injuries.Add(new Injury(InjuryZone.Head, true));

            var answer = BodyInjuriesConverter.ConvertToSerializableInjuriesList(injuries);
            var question = new BodyInjuriesFeedbackQuestion(1, Guid.NewGuid(), "Where does it hurt?", answer);

            // Two injuries give exactly two parts, so there is no trailing separator.
            Assert.Equal(2, answer.Split(';').Length);
            // Zones, back flags and order all survive the round trip.
            Assert.Equal(new[] { (InjuryZone.InferiorLeftKnee, false), (InjuryZone.Head, true) },
                question.Injuries.Select(i => (i.InjuryZone, i.IsBack)).ToArray());
        }

        [Fact]
        public void EmptyCollectionGivesEmptyAnswerAndNoInjuries()
        {
            var answer = BodyInjuriesConverter.ConvertToSerializableInjuriesList(new FastObservableCollection<Injury>());

            // An empty collection gives an empty string, not null, and the question reads it as no
            // injuries.
            Assert.Equal(string.Empty, answer);
            Assert.Empty(new BodyInjuriesFeedbackQuestion(1, Guid.NewGuid(), "q", answer).Injuries);
        }
    }
}
