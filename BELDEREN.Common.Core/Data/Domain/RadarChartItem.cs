namespace BELDEREN.Common.Core.Data.Domain
{
    /// <summary>
    /// An axis of a radar chart: its label and value.
    /// </summary>
    public class RadarChartItem
    {
        public string Label { get; }
        public double Value { get; }

        public RadarChartItem(string label, double value)
        {
            Label = label;
            Value = value;
        }
    }
}
