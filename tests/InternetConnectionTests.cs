/*
 * Checks ConnectTo, which GETs a URL with an Authorization header value and reports success as a
 * bool, handing the body back through its ref argument.
 */
using System;
using QBAppLaunchPad.Utils;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    public class InternetConnectionTests
    {
        [Fact]
        public void AnOkReply_GivesTrueAndTheBody()
        {
            using (LocalServer server = new LocalServer((request, body) => Tuple.Create(200, "<ok/>")))
            {
                string response = "";

                // The header value reaches the server exactly as given.
                Assert.True(InternetConnection.ConnectTo(server.Url + "pulse", "OAuth oauth_token=\"t\"", ref response));

                Assert.Equal("<ok/>", response);
                Assert.Equal("GET", server.Method);
                Assert.Equal("OAuth oauth_token=\"t\"", server.Authorization);
            }
        }

        [Fact]
        public void AnErrorStatus_GivesFalse()
        {
            using (LocalServer server = new LocalServer((request, body) => Tuple.Create(500, "failed")))
            {
                string response = "";

                // On a 500 the call gives false, and response keeps its empty start value instead
                // of taking the error body.
                Assert.False(InternetConnection.ConnectTo(server.Url, null, ref response));
                Assert.Equal("", response);
            }
        }

        [Fact]
        public void AClosedPort_GivesFalse()
        {
            string response = "";

            // FreePort returns a port that was just released, so nothing listens there and the
            // connect fails; ConnectTo is expected to return false rather than throw.
            Assert.False(InternetConnection.ConnectTo("http://127.0.0.1:" + LocalServer.FreePort() + "/", null, ref response));
        }
    }
}
