// Stand-in for OAuthHelper, the maker's OAuth helper library, which is not rebuilt here.
// The server addresses and the keys are settings (Properties/Settings.cs); the addresses
// point at this machine. Every call goes over HTTP through the DevDefined.OAuth stand-in.
using System;
using System.Collections.Generic;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using Intuit.Platform.Client.Core;
using Intuit.Platform.Client.OAuth;
using OAuthHelper.Properties;

namespace OAuthHelper
{
    public enum OAuthEnvironment
    {
        RTB,
        Prod
    }

    public static class OAuthUtils
    {
        private class ServerUrls : IOAuthUrls, IPlatformHost
        {
            public string BaseUrl { get; set; }
            public string RequestTokenUrl { get { return BaseUrl + "/oauth/request_token"; } }
            public string UserAuthorizeUrl { get { return BaseUrl + "/oauth/authorize"; } }
            public string AccessTokenUrl { get { return BaseUrl + "/oauth/access_token"; } }
        }

        private static ServerUrls Server(OAuthEnvironment env)
        {
            string url = env == OAuthEnvironment.RTB ? Settings.Default.SERVER_URL_RTB : Settings.Default.SERVER_URL_PROD;
            return new ServerUrls { BaseUrl = url.TrimEnd('/') };
        }

        /// <summary>
        /// Asks the server for the consumer key and secret of an app token and keeps them in
        /// Settings.Default.CONSUMER_KEY and CONSUMER_SECRET. The reply is of the form
        /// oauth_consumer_key=K&amp;oauth_consumer_secret=S.
        /// </summary>
        public static void GetDynamicConsumerKeyAndSecret(OAuthEnvironment env, string appToken)
        {
            ServerUrls server = Server(env);
            OAuthSession session = new OAuthSession(new OAuthConsumerContext(), server.RequestTokenUrl, server.UserAuthorizeUrl, server.AccessTokenUrl);
            string reply = session.Request().Get().ForUrl(server.BaseUrl + "/oauth/consumer_key?app_token=" + Uri.EscapeDataString(appToken)).ReadBody();

            Dictionary<string, string> values = OAuthContext.ParseQuery(reply);
            if (!values.ContainsKey("oauth_consumer_key") || !values.ContainsKey("oauth_consumer_secret"))
            {
                throw new Exception("No consumer key for the app token");
            }
            Settings.Default.CONSUMER_KEY = values["oauth_consumer_key"];
            Settings.Default.CONSUMER_SECRET = values["oauth_consumer_secret"];
        }

        /// <summary>
        /// Gets a request token with the consumer key and secret in the settings, and returns
        /// the session that later exchanges it for an access token.
        /// </summary>
        public static IOAuthSession GetRequestToken(OAuthEnvironment env, out IToken requestToken)
        {
            ServerUrls server = Server(env);
            OAuthConsumerContext context = new OAuthConsumerContext
            {
                ConsumerKey = Settings.Default.CONSUMER_KEY,
                ConsumerSecret = Settings.Default.CONSUMER_SECRET,
                SignatureMethod = "HMAC-SHA1"
            };
            OAuthSession session = new OAuthSession(context, server.RequestTokenUrl, server.UserAuthorizeUrl, server.AccessTokenUrl);
            requestToken = session.GetRequestToken();
            return session;
        }

        public static IOAuthUrls GetOAuthUrls(OAuthEnvironment env)
        {
            return Server(env);
        }

        public static IPlatformHost GetSecurePlatformHost(OAuthEnvironment env)
        {
            return Server(env);
        }
    }
}
