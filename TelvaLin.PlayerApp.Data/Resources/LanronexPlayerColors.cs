/*
 * Hex colour strings for questionnaire states, grouped in a nested struct that holds only
 * constants.
 */
namespace TelvaLin.PlayerApp.Data.Resources
{
    public static class LanronexPlayerColors
    {
        public struct QuestionnairesColors
        {
            public const string Overdue = "#E14D57";
            public const string Done = "#02875A";
            public const string ToDo = "#D4A400";
        }
    }
}
