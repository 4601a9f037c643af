/*
 * Drives the Services SOAP client against LocalServer, which replies with hand-written envelopes.
 * Each call is checked both for what it posts and for how it reads the reply.
 */
using System;
using QBAppLaunchPad.com.backup.emerald;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    /// <summary>
    /// The backup-service client that IPPOAuthUtils calls for the IDP sign-in, against a SOAP
    /// service on 127.0.0.1.
    /// </summary>
    public class BackupServiceTests
    {
        /// <summary>
        /// Wraps one operation's response element in a SOAP 1.1 envelope, so each test needs to
        /// supply only that element.
        /// </summary>
        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body +
                "</soap:Body></soap:Envelope>";
        }

        [Fact]
        public void GetRequestToken_ReturnsTheTokenAndSecretTheServiceSends()
        {
            // The handler ignores the request and always answers 200 with the same envelope. The
            // escaped &amp; in the XML comes back as a plain & once the client reads the result,
            // as the assertion below shows.
            using (LocalServer server = new LocalServer((request, body) => Tuple.Create(200, Envelope(
                "<GetRequestTokenResponse xmlns=\"http://emerald.backup.com/\">" +
                "<GetRequestTokenResult>oauth_token=rt&amp;oauth_token_secret=rs</GetRequestTokenResult>" +
                "</GetRequestTokenResponse>"))))
            {
                // Setting Url points the client at the local server; the path only shapes the
                // request line, since the server answers every path.
                Services services = new Services { Url = server.Url + "ws/services.asmx" };

                Assert.Equal("oauth_token=rt&oauth_token_secret=rs", services.GetRequestToken());
                Assert.Equal("POST", server.Method);
                // The posted body must carry the operation element in the service namespace, which
                // is how the SOAP call is routed.
                Assert.Contains("<GetRequestToken xmlns=\"http://emerald.backup.com/\"", server.RequestBody);
            }
        }

        [Fact]
        public void CheckEntitlement_ReturnsTheAnswerAndTheUserToken()
        {
            using (LocalServer server = new LocalServer((request, body) => Tuple.Create(200, Envelope(
                "<CheckEntitlementResponse xmlns=\"http://emerald.backup.com/\">" +
                "<CheckEntitlementResult>true</CheckEntitlementResult><userToken>ut</userToken>" +
                "</CheckEntitlementResponse>"))))
            {
                Services services = new Services { Url = server.Url + "ws/services.asmx" };
                string userToken;

                // The bool result and the out userToken are read from two elements of the same
                // response, CheckEntitlementResult and userToken.
                Assert.True(services.CheckEntitlement("rt", "rs", "v", "db", out userToken));

                Assert.Equal("ut", userToken);
                // Each argument is expected as its own element, named after its parameter.
                Assert.Contains("<requestToken>rt</requestToken>", server.RequestBody);
                Assert.Contains("<requestSecret>rs</requestSecret>", server.RequestBody);
                Assert.Contains("<verifier>v</verifier>", server.RequestBody);
                Assert.Contains("<dbId>db</dbId>", server.RequestBody);
            }
        }
    }
}
