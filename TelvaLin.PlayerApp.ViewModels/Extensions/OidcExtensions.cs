/*
 * Fills an OpenID Connect client options object in place with its authority, client credentials,
 * scope and redirect addresses, and returns the same object so the call can be chained.
 */
using IdentityModel.OidcClient;

namespace TelvaLin.PlayerApp.ViewModels.Extensions
{
    public static class OidcExtensions
    {
        public static OidcClientOptions SetupForBraraDor(this OidcClientOptions options)
        {
            // When the environment variable is present, its value overrides the built-in
            // authority.
            options.Authority = System.Environment.GetEnvironmentVariable("TELVALIN_AUTHORITY") ?? "https://auth.sampleteam.example";
            options.ClientId = "<client-id>";
            options.ClientSecret = TelvaLin.PlayerApp.Data.Constants.LOGIN_BRARADOR_CLIENT_SECRET;
            options.Scope = TelvaLin.PlayerApp.Data.Constants.LOGIN_BRARADOR_SCOPE;

            options.RedirectUri = TelvaLin.PlayerApp.Data.Constants.LOGIN_BRARADOR_REDIRECT_URI;
            options.PostLogoutRedirectUri = TelvaLin.PlayerApp.Data.Constants.LOGIN_BRARADOR_REDIRECT_URI;

            return options;
        }
    }
}
