using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BELDEREN.Common.Core.Data.Models.BaseModels
{
    /// <summary>
    /// A service call's outcome: whether the HTTP call worked and the response body.
    /// </summary>
    public class ServiceResponse<T> where T : BaseResponse
    {
        #region Properties
        /// <summary>
        /// True when the HTTP status is a success status.
        /// </summary>
        public bool WasSuccessful { get; private set; }

        /// <summary>
        /// The response body.
        /// </summary>
        public T Data { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the body of response as JSON into T; throws when the body holds no T.
        /// </summary>
        public static async Task<ServiceResponse<T>> ParseResponse(HttpResponseMessage response)
        {
            string body = await response.Content.ReadAsStringAsync();
            T data = JsonConvert.DeserializeObject<T>(body);
            if (data == null)
                throw new JsonSerializationException($"The response ({(int)response.StatusCode}) holds no {typeof(T).Name}.");

            return new ServiceResponse<T>
            {
                WasSuccessful = response.IsSuccessStatusCode,
                Data = data
            };
        }
        #endregion
    }
}
