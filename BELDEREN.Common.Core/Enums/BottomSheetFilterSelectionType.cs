namespace BELDEREN.Common.Core.Enums
{
    /// <summary>
    /// Whether a filter sheet lets the user select one item or several.
    /// </summary>
    public enum BottomSheetFilterSelectionType
    {
        Single = 0,
        Multiple = 1,
        Multi = Multiple
    }
}
