/*
 * Serializes each injury's questionnaire answer to JSON with Newtonsoft.Json and joins the pieces
 * into one semicolon-separated string.
 */
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;

namespace TelvaLin.PlayerApp.Core.Converters
{
    public static class BodyInjuriesConverter
    {
        public static string ConvertToSerializableInjuriesList(FastObservableCollection<Injury> collection)
        {
            var result = string.Empty;

            foreach (var injury in collection)
            {
                result += Newtonsoft.Json.JsonConvert.SerializeObject(injury.GetQuestionnaireAnswer()) + ";";
            }

            // Trim removes the separator left after the last item; an empty collection yields an
            // empty string.
            return result.Trim(';');
        }
    }
}
