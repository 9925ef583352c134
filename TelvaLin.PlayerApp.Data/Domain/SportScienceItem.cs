/*
 * Pairs a statistic's title with its value as text and an optional unit that defaults to null.
 */
namespace TelvaLin.PlayerApp.Data.Domain
{
    public class SportScienceItem
    {
        public string Title;
        public string Value;
        public string Unit;

        public SportScienceItem(string title, string value, string unit = null)
        {
            Title = title;
            Value = value;
            Unit = unit;
        }
    }
}
