/*
 * Fills an OidcClientOptions instance in place for the coach sign-in and returns that same
 * instance, so the call can be chained while building the client.
 */
using IdentityModel.OidcClient;

namespace TelvaLin.Coach.Core.Extensions
{
    public static class OidcExtensions
    {
        public static OidcClientOptions SetupForBraraDor(this OidcClientOptions options)
        {
            // The TELVALIN_AUTHORITY environment variable overrides the authority; when it is
            // unset, the built-in address is used.
            options.Authority = System.Environment.GetEnvironmentVariable("TELVALIN_AUTHORITY") ?? "https://auth.teamportal.example";

            options.ClientId = "YOUR_CLIENT_ID";
            options.ClientSecret = TelvaLin.Coach.Data.Constants.LOGIN_BRARADOR_CLIENT_SECRET;
            options.Scope = TelvaLin.Coach.Data.Constants.LOGIN_BRARADOR_SCOPE;

            options.RedirectUri = TelvaLin.Coach.Data.Constants.LOGIN_BRARADOR_REDIRECT_URI;
            // Sign-out returns to the same URI as sign-in.
            options.PostLogoutRedirectUri = TelvaLin.Coach.Data.Constants.LOGIN_BRARADOR_REDIRECT_URI;
            return options;
        }
    }
}
