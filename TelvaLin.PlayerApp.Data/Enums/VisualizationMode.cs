/*
 * Three modes with View at zero, so an unset field reads as View.
 */
namespace TelvaLin.PlayerApp.Data.Enums
{
    public enum VisualizationMode
    {
        View = 0,
        Edit = 1,
        Display = 2
    }
}
