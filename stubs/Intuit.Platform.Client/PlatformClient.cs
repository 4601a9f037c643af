// Stand-in for the platform client library (Intuit.Platform.Client and Intuit.Sb.Cdm), a
// sign-in and platform service client that is not rebuilt here. It keeps what QBAppLaunchPad
// calls: the key store, the connector that signs a GET query string (for real, through the
// DevDefined.OAuth stand-in) and the company list, which is asked over HTTP of the platform
// host that OAuthHelper's settings name.
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using Intuit.Platform.Client.Core;
using Intuit.Platform.Client.OAuth;
using Intuit.Sb.Cdm;

namespace Intuit.Platform.Client.OAuth
{
    public interface IOAuthKeyStore
    {
        string AccessToken { get; set; }
        string AccessTokenSecret { get; set; }
        string ConsumerKey { get; set; }
        string ConsumerSecret { get; set; }
        string ParentConsumerKey { get; set; }
    }

    public class SimpleKeyStore : IOAuthKeyStore
    {
        public string AccessToken { get; set; }
        public string AccessTokenSecret { get; set; }
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        public string ParentConsumerKey { get; set; }
    }

    public interface IOAuthUrls
    {
        string RequestTokenUrl { get; }
        string UserAuthorizeUrl { get; }
        string AccessTokenUrl { get; }
    }

    public class OAuthConnector
    {
        private readonly IOAuthUrls _urls;
        private readonly IOAuthKeyStore _keys;

        public OAuthConnector(IOAuthUrls urls, IOAuthKeyStore keys)
        {
            _urls = urls;
            _keys = keys;
        }

        /// <summary>
        /// The URL with the signed oauth_ parameters added to its query.
        /// </summary>
        public string GetAuthQueryParamsForGET(Uri uri)
        {
            OAuthConsumerContext context = new OAuthConsumerContext
            {
                ConsumerKey = _keys.ConsumerKey,
                ConsumerSecret = _keys.ConsumerSecret,
                SignatureMethod = "HMAC-SHA1"
            };
            OAuthSession session = new OAuthSession(context, _urls.RequestTokenUrl, _urls.UserAuthorizeUrl, _urls.AccessTokenUrl);
            session.AccessToken = new TokenBase { Token = _keys.AccessToken, TokenSecret = _keys.AccessTokenSecret, ConsumerKey = _keys.ConsumerKey };
            return session.Request().Get().ForUrl(uri.AbsoluteUri).SignWithToken().Context.GenerateUri().AbsoluteUri;
        }
    }
}

namespace Intuit.Platform.Client.Core
{
    public interface IPlatformHost
    {
        string BaseUrl { get; }
    }

    public class PlatformSessionContext
    {
        public string AppToken { get; set; }
        public OAuthConnector RequestAuthorizer { get; set; }
        public IPlatformHost Host { get; set; }
    }
}

namespace Intuit.Platform.Client.Core.IDS
{
    public class CompanyService
    {
        /// <summary>
        /// Asks the platform host for the companies that the signed-in user reaches, with a GET
        /// signed by the context's connector, and reads the CompaniesMetaData document it sends.
        /// </summary>
        public CompaniesMetaData GetAvailableCompanies(PlatformSessionContext context)
        {
            Uri uri = new Uri(context.Host.BaseUrl.TrimEnd('/') + "/companies?apptoken=" + Uri.EscapeDataString(context.AppToken ?? ""));
            using (WebClient client = new WebClient())
            using (StringReader reader = new StringReader(client.DownloadString(context.RequestAuthorizer.GetAuthQueryParamsForGET(uri))))
            {
                return (CompaniesMetaData)new XmlSerializer(typeof(CompaniesMetaData)).Deserialize(reader);
            }
        }
    }
}

namespace Intuit.Sb.Cdm
{
    public class CompaniesMetaData
    {
        [XmlElement("CompanyMetaData")]
        public CompanyMetaData[] CompanyMetaData = new CompanyMetaData[0];
    }

    public class CompanyMetaData
    {
        public string ExternalRealmId;
        public string CompanyFileName;
    }
}
