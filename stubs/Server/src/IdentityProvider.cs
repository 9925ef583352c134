// Stand-in of the apps' identity provider (OpenID Connect): discovery document, signing keys,
// authorize (no sign-in form: it signs in the account bound to the redirect URI's scheme), token
// (authorization code with PKCE S256, an RS256 identity token signed with a key made at start),
// userinfo, end-session, and a plain change-password page. It also issues and checks the access
// tokens that the backend's API calls carry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    /// <summary>
    /// The sign-in provider. Issuer = the base address the client used (the apps' authority).
    /// </summary>
    public class IdentityProvider
    {
        #region Variables
        private const int TokenLifetimeSeconds = 3600;

        private readonly DataStore store;
        private readonly RSA key = RSA.Create(2048);
        private readonly string keyId = NewSecret(8);
        private readonly object gate = new object();
        private readonly Dictionary<string, AuthorizationCode> codes = new Dictionary<string, AuthorizationCode>();
        private readonly Dictionary<string, (string AccountId, DateTime Expires)> accessTokens = new Dictionary<string, (string, DateTime)>();

        private class AuthorizationCode
        {
            public string ClientId;
            public string RedirectUri;
            public string CodeChallenge;
            public string Nonce;
            public string Scope;
            public Account Account;
            public DateTime Expires;
        }
        #endregion

        #region Constructors
        public IdentityProvider(DataStore store)
        {
            this.store = store;
        }
        #endregion

        #region Access tokens
        /// <summary>
        /// A new access token for the account, valid for an hour.
        /// </summary>
        public string IssueAccessToken(Account account)
        {
            var token = NewSecret(32);
            lock (gate)
                accessTokens[token] = (account.Id, DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds));
            return token;
        }

        /// <summary>
        /// The account of the request's bearer token (or of its access_token query parameter when
        /// allowed: the file URLs carry it there). Null when there is none or it is unknown or expired.
        /// </summary>
        public Account Authenticate(HttpRequest request, bool allowQueryToken)
        {
            string token = null;
            string header = request.Headers.Authorization.ToString();
            if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                token = header.Substring(7).Trim();
            else if (allowQueryToken)
                token = request.Query["access_token"].ToString();

            if (string.IsNullOrEmpty(token))
                return null;
            lock (gate)
            {
                if (!accessTokens.TryGetValue(token, out var issued) || issued.Expires < DateTime.UtcNow)
                    return null;
                return store.Account(issued.AccountId);
            }
        }
        #endregion

        #region Endpoints
        public void Map(WebApplication app)
        {
            app.MapGet("/.well-known/openid-configuration", Discovery);
            app.MapGet("/.well-known/openid-configuration/jwks", Keys);
            app.MapGet("/connect/authorize", Authorize);
            app.MapPost("/connect/token", async Task<IResult> (HttpContext context) => await TokenAsync(context));
            app.MapMethods("/connect/userinfo", new[] { "GET", "POST" }, UserInfo);
            app.MapGet("/connect/endsession", EndSession);
            app.MapGet("/account/changepassword", () => Results.Content(
                "<!DOCTYPE html><html><head><title>Change password</title></head><body><h1>Change password</h1>" +
                "<p>The password of this account is kept by the sign-in provider. Ask the club's administrator to change it.</p></body></html>",
                "text/html", Encoding.UTF8));
        }

        private IResult Discovery(HttpContext context)
        {
            string issuer = Issuer(context.Request);
            return Api.Json(new JObject
            {
                ["issuer"] = issuer,
                ["jwks_uri"] = issuer + "/.well-known/openid-configuration/jwks",
                ["authorization_endpoint"] = issuer + "/connect/authorize",
                ["token_endpoint"] = issuer + "/connect/token",
                ["userinfo_endpoint"] = issuer + "/connect/userinfo",
                ["end_session_endpoint"] = issuer + "/connect/endsession",
                ["scopes_supported"] = new JArray("openid", "profile", "custom"),
                ["claims_supported"] = new JArray("sub", "name", "given_name", "family_name", "preferred_username"),
                ["response_types_supported"] = new JArray("code"),
                ["response_modes_supported"] = new JArray("query"),
                ["grant_types_supported"] = new JArray("authorization_code"),
                ["subject_types_supported"] = new JArray("public"),
                ["id_token_signing_alg_values_supported"] = new JArray("RS256"),
                ["code_challenge_methods_supported"] = new JArray("S256"),
                ["token_endpoint_auth_methods_supported"] = new JArray("client_secret_post", "client_secret_basic")
            });
        }

        private IResult Keys()
        {
            var parameters = key.ExportParameters(false);
            return Api.Json(new JObject
            {
                ["keys"] = new JArray(new JObject
                {
                    ["kty"] = "RSA",
                    ["use"] = "sig",
                    ["kid"] = keyId,
                    ["alg"] = "RS256",
                    ["e"] = Base64Url(parameters.Exponent),
                    ["n"] = Base64Url(parameters.Modulus)
                })
            });
        }

        /// <summary>
        /// No form: the account whose redirect scheme the client names is signed in at once, and the
        /// browser goes back to redirect_uri with the code and the state.
        /// </summary>
        private IResult Authorize(HttpContext context)
        {
            var query = context.Request.Query;
            string clientId = query["client_id"], redirectUri = query["redirect_uri"], scope = query["scope"];
            string challenge = query["code_challenge"], state = query["state"], nonce = query["nonce"];

            if (query["response_type"] != "code")
                return AuthorizeError("unsupported_response_type: only the code flow is served");
            if (string.IsNullOrEmpty(clientId))
                return AuthorizeError("invalid_request: client_id is missing");
            // Unlike an OpenID Connect provider, which accepts only a redirect_uri registered for
            // the client, this stub takes any absolute URI and checks client_id against no list of
            // clients; the URI's scheme serves only to pick the account.
            if (!Uri.TryCreate(redirectUri, UriKind.Absolute, out var redirect))
                return AuthorizeError("invalid_request: redirect_uri is missing or not absolute");
            var account = store.Accounts.FirstOrDefault(a => string.Equals(a.RedirectScheme, redirect.Scheme, StringComparison.OrdinalIgnoreCase));
            if (account == null)
                return AuthorizeError("invalid_request: no account signs in through " + redirect.Scheme + "://");
            if (scope == null || !scope.Split(' ').Contains("openid"))
                return AuthorizeError("invalid_scope: openid is required");
            if (string.IsNullOrEmpty(challenge) || query["code_challenge_method"] != "S256")
                return AuthorizeError("invalid_request: PKCE with S256 is required");

            string code = NewSecret(32);
            lock (gate)
            {
                codes[code] = new AuthorizationCode
                {
                    ClientId = clientId, RedirectUri = redirectUri, CodeChallenge = challenge, Nonce = nonce, Scope = scope,
                    Account = account, Expires = DateTime.UtcNow.AddMinutes(5)
                };
            }

            string location = redirectUri + (redirectUri.Contains('?') ? "&" : "?") + "code=" + Uri.EscapeDataString(code);
            if (state != null)
                location += "&state=" + Uri.EscapeDataString(state);
            return Results.Redirect(location);
        }

        private async Task<IResult> TokenAsync(HttpContext context)
        {
            if (!context.Request.HasFormContentType)
                return TokenError("invalid_request");
            var form = await context.Request.ReadFormAsync();

            // The client secret, sent in the form or after the colon of the Basic header, is not
            // checked here: only the client id is compared with the one the code was issued to,
            // whereas a provider that offers client_secret_post and client_secret_basic
            // authenticates the client by its secret.
            string clientId = form["client_id"];
            string header = context.Request.Headers.Authorization.ToString();
            if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                clientId = Uri.UnescapeDataString(credentials.Split(':')[0]);
            }

            if (form["grant_type"] != "authorization_code")
                return TokenError("unsupported_grant_type");

            AuthorizationCode grant;
            lock (gate)
                codes.Remove(form["code"].ToString(), out grant);
            if (grant == null || grant.Expires < DateTime.UtcNow || form["redirect_uri"] != grant.RedirectUri)
                return TokenError("invalid_grant");
            if (clientId != grant.ClientId)
                return TokenError("invalid_client", StatusCodes.Status401Unauthorized);
            string verifier = form["code_verifier"];
            if (string.IsNullOrEmpty(verifier) || Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))) != grant.CodeChallenge)
                return TokenError("invalid_grant");

            return Api.Json(new JObject
            {
                ["access_token"] = IssueAccessToken(grant.Account),
                ["id_token"] = IdentityToken(Issuer(context.Request), grant),
                ["token_type"] = "Bearer",
                ["expires_in"] = TokenLifetimeSeconds,
                ["scope"] = grant.Scope
            });
        }

        private IResult UserInfo(HttpContext context)
        {
            var account = Authenticate(context.Request, false);
            if (account == null)
            {
                context.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
                return Results.Unauthorized();
            }
            // Every profile claim is returned whatever scope was granted, because the access token
            // keeps no scope; an OpenID Connect provider returns name, given_name, family_name and
            // preferred_username only when the profile scope was granted.
            return Api.Json(new JObject
            {
                ["sub"] = account.Id,
                ["name"] = account.FirstName + " " + account.LastName,
                ["given_name"] = account.FirstName,
                ["family_name"] = account.LastName,
                ["preferred_username"] = account.UserName
            });
        }

        /// <summary>
        /// There is no provider session to end (authorize keeps none): the browser goes back to
        /// post_logout_redirect_uri, with the state when one is given.
        /// </summary>
        private IResult EndSession(HttpContext context)
        {
            string redirectUri = context.Request.Query["post_logout_redirect_uri"], state = context.Request.Query["state"];
            // The address is not compared with the post-logout redirect URIs registered for the
            // client, as an OpenID Connect provider does before it redirects, and any
            // id_token_hint is ignored, so any address given is followed.
            if (string.IsNullOrEmpty(redirectUri))
                return Results.Content("<!DOCTYPE html><html><body><p>You are signed out.</p></body></html>", "text/html", Encoding.UTF8);
            if (state != null)
                redirectUri += (redirectUri.Contains('?') ? "&" : "?") + "state=" + Uri.EscapeDataString(state);
            return Results.Redirect(redirectUri);
        }
        #endregion

        #region Helpers
        private string IdentityToken(string issuer, AuthorizationCode grant)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var header = new JObject { ["alg"] = "RS256", ["kid"] = keyId, ["typ"] = "JWT" };
            var payload = new JObject
            {
                ["iss"] = issuer,
                ["sub"] = grant.Account.Id,
                ["aud"] = grant.ClientId,
                ["iat"] = now,
                ["nbf"] = now,
                ["exp"] = now + TokenLifetimeSeconds,
                ["auth_time"] = now,
                ["name"] = grant.Account.FirstName + " " + grant.Account.LastName,
                ["given_name"] = grant.Account.FirstName
            };
            if (grant.Nonce != null)
                payload["nonce"] = grant.Nonce;

            string signed = Base64Url(Encoding.UTF8.GetBytes(header.ToString(Newtonsoft.Json.Formatting.None))) + "." +
                            Base64Url(Encoding.UTF8.GetBytes(payload.ToString(Newtonsoft.Json.Formatting.None)));
            byte[] signature = key.SignData(Encoding.ASCII.GetBytes(signed), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return signed + "." + Base64Url(signature);
        }

        /// <summary>
        /// A plain-text page: without a valid redirect_uri there is nowhere to send the error.
        /// </summary>
        private static IResult AuthorizeError(string message)
        {
            return Results.Text(message, "text/plain", Encoding.UTF8, StatusCodes.Status400BadRequest);
        }

        private static IResult TokenError(string error, int status = StatusCodes.Status400BadRequest)
        {
            return Api.Json(new JObject { ["error"] = error }, status);
        }

        private static string Issuer(HttpRequest request)
        {
            return request.Scheme + "://" + request.Host + request.PathBase;
        }

        private static string NewSecret(int bytes)
        {
            return Base64Url(RandomNumberGenerator.GetBytes(bytes));
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
        #endregion
    }
}
