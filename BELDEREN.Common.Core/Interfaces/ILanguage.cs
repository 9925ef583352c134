namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// Marks a set of localised labels that a LanguageManager loads from an embedded JSON file.
    /// </summary>
    public interface ILanguage
    {
    }
}
