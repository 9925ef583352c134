namespace BELDEREN.Common.Core.Data.Domain
{
    /// <summary>
    /// A stored image: its file token (for the file download URL).
    /// </summary>
    public class Photo
    {
        public string Token { get; set; }
    }
}
