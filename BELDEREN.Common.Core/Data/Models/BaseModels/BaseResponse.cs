namespace BELDEREN.Common.Core.Data.Models.BaseModels
{
    /// <summary>
    /// Base of every service response body.
    /// </summary>
    public class BaseResponse
    {
        /// <summary>
        /// Whether the service did what was asked.
        /// </summary>
        public bool Success { get; set; }
    }
}
