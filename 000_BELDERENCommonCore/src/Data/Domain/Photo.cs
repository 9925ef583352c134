namespace BELDEREN.Common.Core.Data.Domain
{
    /// <summary>
    /// A stored image: its file token (for the file download URL) and its path.
    /// </summary>
    public class Photo
    {
        public string Token { get; set; }
        public string Path { get; set; }
    }
}
