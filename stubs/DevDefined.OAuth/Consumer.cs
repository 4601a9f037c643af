// Stand-in for DevDefined.OAuth (an open OAuth 1.0a consumer library), which no package
// registry reachable here serves: a small working OAuth 1.0a consumer. Requests are signed
// with HMAC-SHA1 as RFC 5849 sets out, the parameters travel in an "OAuth ..." Authorization
// header or in the query, and ReadBody and the token calls make real HTTP requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using DevDefined.OAuth.Framework;

namespace DevDefined.OAuth.Consumer
{
    public class OAuthConsumerContext
    {
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        public string SignatureMethod { get; set; }
        public bool UseHeaderForOAuthParameters { get; set; }
    }

    public interface IOAuthSession
    {
        OAuthConsumerContext ConsumerContext { get; }
        IToken AccessToken { get; set; }
        ConsumerRequest Request();
        IToken ExchangeRequestTokenForAccessToken(IToken requestToken, string verifier);
    }

    public class OAuthSession : IOAuthSession
    {
        private readonly string _requestTokenUrl;
        private readonly string _accessTokenUrl;

        /// <summary>
        /// This stub takes userAuthorizeUrl but does not keep it, so a session here has no user
        /// authorization URL, whereas DevDefined.OAuth's OAuthSession keeps it and builds that URL
        /// for a request token.
        /// </summary>
        public OAuthSession(OAuthConsumerContext consumerContext, string requestTokenUrl, string userAuthorizeUrl, string accessTokenUrl)
        {
            ConsumerContext = consumerContext;
            _requestTokenUrl = requestTokenUrl;
            _accessTokenUrl = accessTokenUrl;
        }

        public OAuthConsumerContext ConsumerContext { get; private set; }
        public IToken AccessToken { get; set; }

        public ConsumerRequest Request()
        {
            return new ConsumerRequest(this);
        }

        /// <summary>
        /// Asks the request-token URL for a token for an out-of-band callback.
        /// </summary>
        public IToken GetRequestToken()
        {
            ConsumerRequest request = Request().Get().ForUrl(_requestTokenUrl);
            request.Context.Parameters["oauth_callback"] = "oob";
            return ReadToken(request.Sign(null));
        }

        public IToken ExchangeRequestTokenForAccessToken(IToken requestToken, string verifier)
        {
            ConsumerRequest request = Request().Get().ForUrl(_accessTokenUrl);
            request.Context.Parameters["oauth_verifier"] = verifier;
            AccessToken = ReadToken(request.Sign(requestToken));
            return AccessToken;
        }

        /// <summary>
        /// Reads a reply of the form oauth_token=T&amp;oauth_token_secret=S.
        /// </summary>
        private IToken ReadToken(ConsumerRequest request)
        {
            Dictionary<string, string> reply = OAuthContext.ParseQuery(request.ReadBody());
            if (!reply.ContainsKey("oauth_token") || !reply.ContainsKey("oauth_token_secret"))
            {
                throw new WebException("The token reply holds no oauth_token and oauth_token_secret");
            }
            return new TokenBase { Token = reply["oauth_token"], TokenSecret = reply["oauth_token_secret"], ConsumerKey = ConsumerContext.ConsumerKey };
        }
    }

    public class ConsumerRequest
    {
        private readonly OAuthSession _session;

        internal ConsumerRequest(OAuthSession session)
        {
            _session = session;
            Context = new OAuthContext { RequestMethod = "GET" };
        }

        public OAuthContext Context { get; private set; }

        public ConsumerRequest Get()
        {
            Context.RequestMethod = "GET";
            return this;
        }

        public ConsumerRequest Post()
        {
            Context.RequestMethod = "POST";
            return this;
        }

        public ConsumerRequest ForUrl(string url)
        {
            Context.RawUri = new Uri(url);
            return this;
        }

        public ConsumerRequest SignWithToken()
        {
            return Sign(_session.AccessToken);
        }

        internal ConsumerRequest Sign(IToken token)
        {
            OAuthConsumerContext consumer = _session.ConsumerContext;
            // Only HMAC-SHA1 is supported in this stub: any other method, or none, throws
            // NotSupportedException before any parameter is set, whereas DevDefined.OAuth can also
            // sign with PLAINTEXT and RSA-SHA1.
            if (consumer.SignatureMethod != "HMAC-SHA1")
            {
                throw new NotSupportedException("Signature method not supported: " + consumer.SignatureMethod);
            }

            IDictionary<string, string> p = Context.Parameters;
            p["oauth_consumer_key"] = consumer.ConsumerKey ?? "";
            p["oauth_nonce"] = Guid.NewGuid().ToString("N");
            p["oauth_signature_method"] = consumer.SignatureMethod;
            p["oauth_timestamp"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            p["oauth_version"] = "1.0";
            if (token != null && token.Token != null)
            {
                p["oauth_token"] = token.Token;
            }
            p.Remove("oauth_signature");

            string key = OAuthContext.Encode(consumer.ConsumerSecret) + "&" + OAuthContext.Encode(token == null ? null : token.TokenSecret);
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                p["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(Context.GenerateSignatureBase())));
            }
            return this;
        }

        /// <summary>
        /// Sends the request, with the OAuth parameters in the header or the query as the
        /// consumer context says, and returns the reply body. Network errors reach the caller.
        /// </summary>
        public string ReadBody()
        {
            bool useHeader = _session.ConsumerContext.UseHeaderForOAuthParameters;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(useHeader ? Context.RawUri : Context.GenerateUri());
            request.Method = Context.RequestMethod;
            if (useHeader && Context.Parameters.Count > 0)
            {
                request.Headers.Add("Authorization", Context.GenerateOAuthParametersForHeader());
            }
            if (request.Method == "POST")
            {
                request.ContentLength = 0;
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }

    public class OAuthContext
    {
        private readonly SortedDictionary<string, string> _parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public string RequestMethod { get; set; }
        public Uri RawUri { get; set; }

        /// <summary>
        /// The oauth_ parameters of this request.
        /// </summary>
        internal IDictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        public string GenerateOAuthParametersForHeader()
        {
            return "OAuth " + string.Join(",", _parameters.Select(p => Encode(p.Key) + "=\"" + Encode(p.Value) + "\""));
        }

        /// <summary>
        /// The raw URI with the oauth_ parameters added to its query.
        /// </summary>
        public Uri GenerateUri()
        {
            UriBuilder builder = new UriBuilder(RawUri);
            string oauth = string.Join("&", _parameters.Select(p => Encode(p.Key) + "=" + Encode(p.Value)));
            string query = builder.Query.TrimStart('?');
            builder.Query = query.Length == 0 ? oauth : (oauth.Length == 0 ? query : query + "&" + oauth);
            return builder.Uri;
        }

        /// <summary>
        /// RFC 5849 3.4.1: the method, the base URI and the sorted, encoded query and oauth_
        /// parameters, each encoded and joined by '&amp;'.
        /// </summary>
        internal string GenerateSignatureBase()
        {
            List<KeyValuePair<string, string>> all = ParseQuery(RawUri.Query.TrimStart('?')).ToList();
            all.AddRange(_parameters.Where(p => p.Key != "oauth_signature"));
            string normalized = string.Join("&", all
                .Select(p => new KeyValuePair<string, string>(Encode(p.Key), Encode(p.Value)))
                .OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value));

            string baseUri = RawUri.Scheme.ToLowerInvariant() + "://" + RawUri.Host.ToLowerInvariant();
            if (!RawUri.IsDefaultPort)
            {
                baseUri += ":" + RawUri.Port;
            }
            baseUri += RawUri.AbsolutePath;

            return RequestMethod.ToUpperInvariant() + "&" + Encode(baseUri) + "&" + Encode(normalized);
        }

        /// <summary>
        /// Reads name=value pairs joined by '&amp;', as a query or a token reply holds them.
        /// </summary>
        public static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                result[Decode(name)] = Decode(value.Trim());
            }
            return result;
        }

        private static string Decode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        /// <summary>
        /// RFC 5849 3.6: every byte of the UTF-8 form but the unreserved characters as %XX.
        /// </summary>
        internal static string Encode(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
            {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('%').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }
    }
}
