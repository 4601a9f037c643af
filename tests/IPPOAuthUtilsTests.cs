/*
 * Checks that HttpGetWithOAuthFromKey sends a GET signed with OAuth 1.0 HMAC-SHA1 and returns the
 * reply body. The test parses the Authorization header that LocalServer captured, rebuilds the
 * signature from the query and oauth parameters and the two secrets, and compares the result with
 * the signature that was sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using QBAppLaunchPad.Utils;
using QBAppLaunchPad.ViewModel;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    public class IPPOAuthUtilsTests
    {
        [Fact]
        public void ASignedGet_CarriesTheKeysAndASignatureOfTheirSecrets()
        {
            using (LocalServer server = new LocalServer((request, body) => Tuple.Create(200, "<BillingStatus/>")))
            {
                // The secrets contain '/' and '+', so the signing key must percent-encode them; a
                // raw key gives a different HMAC and fails the comparison.
                OAuthKeys keys = new OAuthKeys("consumer key", "consumer/secret", "access token", "access+secret");

                string reply = IPPOAuthUtils.HttpGetWithOAuthFromKey(keys, server.Url + "db/app?act=API_GetBillingStatus&apptoken=t~1");

                Assert.Equal("<BillingStatus/>", reply);
                Assert.Equal("GET", server.Method);
                Assert.StartsWith("OAuth ", server.Authorization);
                // Strips the "OAuth " prefix and splits on commas, then splits each pair on its
                // first '=' only, because a base64 signature may end in '='. Names and unquoted
                // values are then unescaped.
                Dictionary<string, string> oauth = server.Authorization.Substring(6).Split(',')
                    .Select(pair => pair.Trim().Split(new[] { '=' }, 2))
                    .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair[1].Trim('"')));
                Assert.Equal("consumer key", oauth["oauth_consumer_key"]);
                Assert.Equal("access token", oauth["oauth_token"]);
                Assert.Equal("HMAC-SHA1", oauth["oauth_signature_method"]);

                // RFC 5849: the method, the base URI and the sorted query and oauth parameters.
                List<KeyValuePair<string, string>> parameters = oauth.Where(p => p.Key != "oauth_signature").ToList();
                // The query string's own parameters are signed too, with their decoded values.
                parameters.Add(new KeyValuePair<string, string>("act", "API_GetBillingStatus"));
                parameters.Add(new KeyValuePair<string, string>("apptoken", "t~1"));
                // Each pair is encoded before the sort, and the sort is ordinal on the encoded
                // "name=value" text. For example, act= comes before apptoken=, and both come
                // before every oauth_ pair.
                string normalized = string.Join("&", parameters
                    .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))
                    .OrderBy(p => p, StringComparer.Ordinal));
                // The base URI leaves out the query string, so the path is signed once and each
                // parameter is signed once.
                string signatureBase = "GET&" + Uri.EscapeDataString(server.Url + "db/app") + "&" + Uri.EscapeDataString(normalized);
                // The key is the encoded consumer secret and the encoded token secret joined by
                // '&', giving consumer%2Fsecret&access%2Bsecret.
                string signingKey = Uri.EscapeDataString("consumer/secret") + "&" + Uri.EscapeDataString("access+secret");
                using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(signingKey)))
                {
                    Assert.Equal(Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase))), oauth["oauth_signature"]);
                }
            }
        }

        [Fact]
        public void NoKeysOrNoUrl_GiveNull()
        {
            // Null keys or an empty URL make the call return null instead of throwing.
            Assert.Null(IPPOAuthUtils.HttpGetWithOAuthFromKey(null, "http://127.0.0.1/"));
            Assert.Null(IPPOAuthUtils.HttpGetWithOAuthFromKey(new OAuthKeys("ck", "cs", "at", "as"), ""));
        }
    }
}
