using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;

namespace BELDEREN.Common.Core.Services
{
    /// <summary>
    /// Base of the apps' data services: sends the calls with the signed-in user's token and
    /// language, and serves the calls shared by every app.
    /// </summary>
    public class DataService : IDataService
    {
        #region Variables
        /// <summary>
        /// The date format of the services' query strings.
        /// </summary>
        protected const string DATE_FORMAT = "yyyy-MM-dd";

        private static readonly HttpClient httpClient = new HttpClient();
        #endregion

        #region Properties
        protected AppConfiguration AppConfiguration { get; }
        #endregion

        #region Constructors
        public DataService(AppConfiguration appConfiguration)
        {
            AppConfiguration = appConfiguration;
        }
        #endregion

        #region Service operations
        public async Task<ServiceResponse<ServiceResultOfUserInfo>> GetInfoAsync()
        {
            try
            {
                var infoResponse = await GetWithTokenAsync(AppConfiguration.ServiceBaseUrl + $"/api/{AppConfiguration.AccountModifier}/Info/Get");
                if (infoResponse == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<ServiceResultOfUserInfo>.ParseResponse(infoResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        public async Task<ServiceResponse<NotificationsResponse>> GetNotificationsAsync()
        {
            try
            {
                var notificationsResponse = await GetWithTokenAsync(AppConfiguration.ServiceBaseUrl + $"/api/{AppConfiguration.AccountModifier}/Notifications/Get");
                if (notificationsResponse == null)
                    throw new Exception("The Service response is null");

                return await ServiceResponse<NotificationsResponse>.ParseResponse(notificationsResponse);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        public string GetFileFromToken(string token)
        {
            return string.Format(AppConfiguration.ServiceBaseUrl + "/api/Files/Get?fileToken={0}&access_token={1}", token, SettingsManager.Token);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A GET with the stored token and language; body, when given, is sent as JSON. Null when
        /// the server cannot be reached.
        /// </summary>
        protected Task<HttpResponseMessage> GetWithTokenAsync(string url, string body = null)
        {
            return SendWithTokenAsync(HttpMethod.Get, SettingsManager.Token, SettingsManager.Language, url, body);
        }

        /// <summary>
        /// A POST of the JSON body with the stored token and language. Null when the server cannot
        /// be reached.
        /// </summary>
        protected Task<HttpResponseMessage> PostWithTokenAsync(string url, string body)
        {
            return PostWithTokenAsync(SettingsManager.Token, SettingsManager.Language, url, body);
        }

        /// <summary>
        /// A POST of the JSON body with the given token and language. Null when the server cannot
        /// be reached.
        /// </summary>
        protected Task<HttpResponseMessage> PostWithTokenAsync(string token, string language, string url, string body)
        {
            return SendWithTokenAsync(HttpMethod.Post, token, language, url, body);
        }

        private async Task<HttpResponseMessage> SendWithTokenAsync(HttpMethod method, string token, string language, string url, string body)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                // TokenType keeps its trailing space ("Bearer "), so it is joined to the token as is.
                request.Headers.TryAddWithoutValidation("Authorization", AppConfiguration.TokenType + token);
                if (!string.IsNullOrWhiteSpace(language))
                    request.Headers.TryAddWithoutValidation("Accept-Language", language);
                if (body != null)
                    request.Content = new StringContent(body, Encoding.UTF8, "application/json");

                try
                {
                    return await httpClient.SendAsync(request);
                }
                catch (HttpRequestException e)
                {
                    Console.WriteLine(e.Message);
                    return null;
                }
                catch (TaskCanceledException e)
                {
                    Console.WriteLine(e.Message);
                    return null;
                }
            }
        }
        #endregion
    }
}
