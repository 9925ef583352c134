using IdentityModel.OidcClient;

namespace TelvaLin.Coach.Core.Extensions
{
    public static class OidcExtensions
    {
        public static OidcClientOptions SetupForBraraDor(this OidcClientOptions options)
        {
            options.Authority = "https://auth.teamportal.example";

            options.ClientId = "YOUR_CLIENT_ID";
            options.ClientSecret = "YOUR_CLIENT_SECRET";
            options.Scope = "openid profile custom";

            options.RedirectUri = "teamportalapp://callback";
            options.PostLogoutRedirectUri = "teamportalapp://callback";
            return options;
        }
    }
}
