/*
 * Runs the OAuth sign-in for one launch-pad app token by driving the shared sign-in browser window
 * through AutoGrant pages, then publishes the resulting keys and status on the LaunchPadViewModel
 * singleton. SetupOAuth gets an IPP request token and navigates the browser; the load-completed
 * handler registered in the constructor pulls the verifier out of the page and exchanges it for an
 * access token. For the IDP app outside RTB, the handler repeats the same browser round trip with
 * a request token from the backup web service, then checks entitlement. The steps share instance
 * fields: the error flag makes later steps return early, and the first error message is kept.
 * SetDoneState unhooks the handler and sets the matching done and error flags on the view model;
 * static helpers sign requests or build Authorization headers from a set of OAuthKeys.
 */
using DevDefined.OAuth.Framework;
using DevDefined.OAuth.Consumer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using QBAppLaunchPad.ViewModel;
using System.Net;
using System.Windows;
using System.Collections;
using System.Reflection;
using Intuit.Platform.Client.OAuth;
using Intuit.Platform.Client.Core;
using Intuit.Platform.Client.Core.IDS;
using mshtml;
using System.Windows.Navigation;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using OAuthHelper;

namespace QBAppLaunchPad.Utils
{
    /// <summary>
    /// One instance carries one app token through the browser sign-in; its fields hold the tokens
    /// gathered along the way and are read back through the properties and by SetDoneState.
    /// </summary>
    public class IPPOAuthUtils
    {
        #region WebBrowserHandler
        public delegate void WebBrowserDocumentCompletedEventHandler(object sender, NavigationEventArgs e);
        #endregion WebBrowserHandler

        #region Member Variables
        /// <summary>
        /// Set by SetupOAuth and compared by the Is* methods, so it decides which view-model fields
        /// SetDoneState and SetKeys write.
        /// </summary>
        private string m_appToken = null;
        /// <summary>
        /// Request token from GetIPPRequestToken; SetupIPPConnection exchanges it once and then
        /// clears it, together with m_session.
        /// </summary>
        IToken m_ippRequestToken = null;

        /// <summary>
        /// Secret paired with m_solutionRequestToken; SetupSolutionConnection clears it in its
        /// finally block, so each pair can be checked once.
        /// </summary>
        string m_solutionRequestSecret = null;
        string m_solutionRequestToken = null;
        IOAuthSession m_session = null;

        string m_solutionUserToken = null;
        string m_dbid = null;
        
        /// <summary>
        /// Starts empty so the ErrorMessage setter accepts the first message only.
        /// </summary>
        string m_errorMessage = "";
        string m_IPPconsumerSecret = null;
        string m_IPPconsumerKey = null;
        string m_IPPaccessToken = null;
        string m_IPPaccessTokenSecret = null;
        string m_realm = null;
        bool m_hasError = false;
        bool m_isDone = false;

        /// <summary>
        /// Backup web service proxy, used for the solution request token and the entitlement check.
        /// </summary>
        private com.backup.emerald.Services m_BackupServicesWS = null;

        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// The handler is added on each construction and removed again in SetDoneState.
        /// </summary>
        public IPPOAuthUtils()
        {
            // With no sign-in window, no handler is attached; SetupOAuth checks the same window
            // and flags an error in that case.
            if (LaunchPadViewModel.Instance.SignInBrowserWindow != null)
            {
                LaunchPadViewModel.Instance.SignInBrowserWindow.AddLoadCompletedEventHandler(browser_DocumentCompletedOLBU);
            }


            m_BackupServicesWS = new com.backup.emerald.Services();
        }
        #endregion Constructor

        #region Public Properties
        public string ErrorMessage
        {
            get
            {
                return m_errorMessage;
            }
            set
            {
                // Only the first message is kept, so the earliest failure in a run is what gets
                // reported. For example, a null-data failure followed by a failed entitlement
                // still reports the null-data text.
                if (m_errorMessage == "")
                {
                    m_errorMessage = value;
                }
            }
        }

        public bool HasError
        {
            get
            {
                return m_hasError;
            }
        }

        public bool IsDone
        {
            get
            {
                return m_isDone;
            }
        }

        public string Realm
        {
            get { return m_realm; }
        }

        public string DBid
        {
            get { return m_dbid; } 
        }

        public string IPPConsumerKey
        {
            get { return m_IPPconsumerKey; }
        }

        public string IPPConsumerSecret
        {
            get { return m_IPPconsumerSecret; }
        }
        public string IPPAccessToken
        {
            get { return m_IPPaccessToken; }
        }

        public string IPPAccessTokenSecret
        {
            get { return m_IPPaccessTokenSecret; }
        }

        public string SolutionUserToken
        {
            get { return m_solutionUserToken; }
        }
        public string SolutionRequestToken
        {
            get { return m_solutionRequestToken; }
        }
        #endregion Public Properties

        #region Public Methods

        public void SetupOAuth(string targetApptoken)
        {
            m_hasError = false;
            // Only the error flag is set here; SetDoneState is not called, so IsDone and the
            // view-model done flags stay as they were.
            if (LaunchPadViewModel.Instance.SignInBrowserWindow == null)
            {
                m_hasError = true;
                return; 
            }

            // the token check the Oauth for request token (app token)
            m_appToken = targetApptoken;
            // The database id is captured now for the later entitlement check made from the load
            // handler.
            m_dbid = LaunchPadViewModel.Instance.IDPDBId;

            // must authenticate with IPP in order to proceed
            string requestToken = GetIPPRequestToken(targetApptoken);

            // GetIPPRequestToken has already flagged the error and stored the message, so only the
            // run needs finishing.
            if (string.IsNullOrEmpty(requestToken))
            {
                SetDoneState();
                return; 
            }

            // The tokenType marker in the query is what the load handler looks for in the loaded
            // URI to tell which step has just completed.
            string url = LaunchPadViewModel.Instance.URLIPPServer + "/AuthMgr/Account/AutoGrant?sendJs=1&oauth_token=" + requestToken + "&tokenType=IPPRequestToken";            
            LaunchPadViewModel.Instance.SignInBrowserWindow.Navigate(url);
        }

        /// <summary>
        /// Runs on every load of the sign-in browser, first for the IPP AutoGrant page and, for the
        /// IDP app, again for the backup-service page. Once an error is flagged, later loads are
        /// ignored.
        /// </summary>
        private  void browser_DocumentCompletedOLBU(object sender, NavigationEventArgs e)
        {
            WebBrowser browser = (WebBrowser)sender;

            if (browser != null && browser.Document != null && !HasError)
            {
                // Reads the loaded page body as HTML text through the mshtml document; the
                // verifier is then cut out of that text by plain string search.
                string html = ((HTMLDocumentClass)browser.Document).body.innerHTML;

                if (e.Uri.ToString().Contains("tokenType=IPPRequestToken"))
                {
                    if ((html.Contains("\"result\":\"ok\"")) && (html.Contains("\"verifier\":")))
                    {
                        // The marker text is 11 characters long, so adding 12 also skips the
                        // value's opening quote. For a body holding "verifier":"abc123"}, temp
                        // starts at abc123"}, the quote is at 6 and the verifier is abc123.
                        int verifierIndex = html.IndexOf("\"verifier\":") + 12;
                        string temp = html.Substring(verifierIndex);
                        int quote = temp.IndexOf("\"");

                        string verifier = temp.Substring(0, quote);

                        SetupIPPConnection(verifier); 
                    }
                    else
                    {
                        // Without a verifier the run ends here with the error published.
                        m_hasError = true;
                        ErrorMessage = "IPP Authentication required. Must authenticate to continue: Failed to acquire IPPOAuthVerifer from AutoGrant"; 
                        SetDoneState(); 
                        return;  
                    }

                    // Only the IDP app goes on to backup-service authentication. The other apps
                    // were already finished inside SetupIPPConnection, unless it failed.
                    if (IsIDP())
                    {
                        // SetupIPPConnection may have just flagged an error; in that case the run
                        // ends without asking the backup service.
                        if (!HasError)
                        {
                            // In the RTB environment the IDP app stops after IPP, so SetDoneState
                            // publishes IDP keys whose two solution tokens are still null.
                            if (!LaunchPadViewModel.Instance.IsRTB)  
                            {
                                // must authenticate with Solution in order to proceed
                                string solutionRequestToken = GetSolutionRequestToken();

                                if (string.IsNullOrEmpty(solutionRequestToken))
                                {
                                    SetDoneState();
                                    return;
                                }

                                // This second round trip goes to a fixed workplace host rather
                                // than URLIPPServer, and uses its own tokenType marker for the
                                // check below.
                                string url = "https://workplace.intuit.com/AuthMgr/Account/AutoGrant?sendJs=1&oauth_token=" + solutionRequestToken + "&tokenType=SymRequestToken";
                                LaunchPadViewModel.Instance.SignInBrowserWindow.Navigate(url); 
                            }
                            else
                            {
                                // stop IPP 
                                SetDoneState();
                            }
                        }
                        else
                        {
                            SetDoneState();
                        }
                    }
                    else if (HasError)
                    {
                        // A non-IDP app that succeeded was already finished inside
                        // SetupIPPConnection, so only a failure still needs SetDoneState.
                        SetDoneState();
                    }
                }

                // Second step, reached only after the navigation above. The verifier is cut out
                // the same way as in the IPP step and checked against the stored request token,
                // secret and database id.
                if (e.Uri.ToString().Contains("tokenType=SymRequestToken"))
                {
                    if ((html.Contains("\"result\":\"ok\"")) && (html.Contains("\"verifier\":")))
                    {
                        int verifierIndex = html.IndexOf("\"verifier\":") + 12;
                        string temp = html.Substring(verifierIndex);
                        int quote = temp.IndexOf("\"");

                        string verifier = temp.Substring(0, quote);

                        SetupSolutionConnection(verifier, m_dbid);
                    }
                    else
                    {
                        m_hasError = true;
                        ErrorMessage = "Solution Authentication required. Must authenticate to continue: Failed to acquire SolutionOAuthVerifer from AutoGrant"; 
                    }
                    // Both outcomes end the run, since this is the last step.
                    SetDoneState();
                }
            }
        }

        public string GetIPPRequestToken(string targetAppToken)
        {
            if (targetAppToken == null)
            {
                // Thrown rather than flagged, and SetupOAuth does not catch it, so it reaches
                // SetupOAuth's caller.
                throw new Exception("App token is null"); 
            }

            try
            {
                // RTB in the view model selects the RTB environment; anything else uses Prod. The
                // same choice is made in the other environment-dependent methods.
                OAuthHelper.OAuthEnvironment env = LaunchPadViewModel.Instance.IsRTB ? OAuthHelper.OAuthEnvironment.RTB : OAuthHelper.OAuthEnvironment.Prod; 

                OAuthUtils.GetDynamicConsumerKeyAndSecret(env, targetAppToken); 
                // Keeps the session as well as the request token, because the exchange in
                // SetupIPPConnection has to run on the same session.
                m_session = OAuthUtils.GetRequestToken(env, out m_ippRequestToken);
            }
            catch (Exception ex)
            {
                m_hasError = true;
                ErrorMessage = "Failed to get IPP request token. Must authenticate with IPP to continue: " + ex.Message;
                
                return null; 
            }

            // Only the token string goes into the AutoGrant URL; the full token object stays in
            // m_ippRequestToken for the exchange.
            return m_ippRequestToken.Token;
        }

        public bool SetupIPPConnection(string verifier)
        {
            bool ret = false; 

            try
            {
                // If either value is missing, nothing happens and false comes back without an
                // error being flagged. This is also what a repeat call returns after the finally
                // block has cleared them.
                if ((m_session != null) && (m_ippRequestToken != null))
                {

                    // now update the request token with the supplied verifier on the access token URL
                    IToken accessToken = m_session.ExchangeRequestTokenForAccessToken(m_ippRequestToken, verifier);

                    // Consumer key and secret are read from the OAuthHelper settings, not from the
                    // exchange result.
                    m_IPPconsumerKey = OAuthHelper.Properties.Settings.Default.CONSUMER_KEY;
                    m_IPPconsumerSecret = OAuthHelper.Properties.Settings.Default.CONSUMER_SECRET;

                    // initialize data
                    m_IPPaccessToken = accessToken.Token;
                    m_IPPaccessTokenSecret = accessToken.TokenSecret;

                    // The finally block still clears the session.
                    if (string.IsNullOrEmpty(m_IPPaccessToken) || string.IsNullOrEmpty(m_IPPaccessTokenSecret) || string.IsNullOrEmpty(m_IPPconsumerKey) || string.IsNullOrEmpty(m_IPPconsumerSecret))
                    {
                        // SetDoneState is not called here; the load handler finishes the run when
                        // it sees HasError.
                        m_hasError = true;
                        ErrorMessage = "Failed to SetupIPPConnection. Null IPP access token or consumer keys";
                        return false;
                    }

                    ret = true; 

                    // store the access key for later use
                    SetKeys();

                    // The IDP app is left running so the load handler can go on to the
                    // backup-service step.
                    if (!IsIDP())
                    {
                        SetDoneState(); 
                    }                                      
                }               
            }        
            catch (Exception ex)
            {
                m_hasError = true;
                ErrorMessage = "Failed to SetupIPPConnection. exception: " + ex.Message;
                ret = false; 
            }
            finally
            {
                m_session = null;
                m_ippRequestToken = null; 
            }

            return ret; 
        }

        public string GetSolutionRequestToken()
        {
            string resp = null;

            // Skips the backup service once any earlier step has failed; the null return makes the
            // handler end the run.
            if (HasError)
            {
                return resp; 
            }

            try
            {
                resp = m_BackupServicesWS.GetRequestToken();

                if (resp != null)
                {
                    // The response is split into token and secret by GetRequestTokenAndSecret; a
                    // response without two pairs throws there, and the catch below records it.
                    GetRequestTokenAndSecret(resp, out m_solutionRequestToken, out m_solutionRequestSecret);
                }
                else
                {
                    m_hasError = true;
                    ErrorMessage = "Failed get request token from backup service. Must authenticate with backup service to continue: no response";
                }
            }
            catch (Exception ex)
            {
                m_hasError = true;
                ErrorMessage = "Failed get request token from backup service. Must authenticate with backup service to continue: " + ex.Message;
                return null; 
            }

            return m_solutionRequestToken; 
        }

        public bool SetupSolutionConnection(string verifier, string DBId)
        {
            bool ret = false;

            if (HasError)
            {
                return ret; 
            }

            try
            {

                string token = "";

                // All four values are needed; if any is null, the entitlement check is skipped and
                // ret stays false.
                if ((verifier != null) && (m_solutionRequestSecret != null) && (m_solutionRequestToken != null) && (DBId != null))
                {
                    // The service reports entitlement in its return value and hands back the
                    // solution user token through the out parameter.
                    ret = m_BackupServicesWS.CheckEntitlement(m_solutionRequestToken, m_solutionRequestSecret, verifier, DBId, out token);
                }
                else
                {
                    m_hasError = true;
                    ErrorMessage = "Authentication failed. Null Authentication data";
                }

                if (ret)
                {
                    m_solutionUserToken = token;
                }
                else
                {
                    // Reached after a call that returned false and after the null-data branch
                    // above. In the latter case the setter keeps the earlier null-data message.
                    m_hasError = true; 
                    ErrorMessage = "Backup Service Entitlement failed: Valid plan not found.";
                }
            }
            catch (Exception ex)
            {
                m_hasError = true;
                ErrorMessage = "Failed to authenticate with backup service. Must authenticate with backup service to continue: " + ex.Message; 
            }
            finally
            {
                // Runs even on failure, so a new request token is needed before another check.
                m_solutionRequestSecret = null; 
            }

            return ret; 
        }

        /// <summary>
        /// Splits a query-string style reply on '&amp;' and '=' and takes the first pair's value as
        /// the token and the second pair's value as the secret. For example, a=abc&amp;b=xyz gives
        /// abc and xyz; key names are not checked, so order matters.
        /// </summary>
        static internal void GetRequestTokenAndSecret(string parseMe, out string oauthToken, out string oauthTokenSecret)
        {
            String[] splits = parseMe.Split('&');

            String[] tokenPair = splits[0].Split('=');
            String[] secretPair = splits[1].Split('=');

            oauthToken = tokenPair[1];
            oauthTokenSecret = secretPair[1];
        }

        public  void GetRealmAndCheckSyncStatus()
        {
            // Also does nothing when any of the four IPP keys is still null.
            if (HasError)
            {
                return; 
            }            

            //use PlatformClient api to communicate with QBs 

            if ((m_IPPaccessToken != null) && (m_IPPaccessTokenSecret != null) && (m_IPPconsumerKey != null) && (m_IPPconsumerSecret != null))
            {
                // Builds platform credentials from the IPP keys gathered by SetupIPPConnection,
                // with the parent consumer key as app token. Exceptions from GetAvailableCompanies
                // are not caught here.
                IOAuthKeyStore credential = new SimpleKeyStore(); 
                
                credential.AccessToken = m_IPPaccessToken;
                credential.AccessTokenSecret = m_IPPaccessTokenSecret;
                credential.ConsumerKey = m_IPPconsumerKey;
                credential.ConsumerSecret = m_IPPconsumerSecret;
                credential.ParentConsumerKey = OAuthHelper.Properties.Settings.Default.PARENT_CONSUMER_KEY;

                OAuthHelper.OAuthEnvironment env = LaunchPadViewModel.Instance.IsRTB ? OAuthHelper.OAuthEnvironment.RTB : OAuthHelper.OAuthEnvironment.Prod;

                IOAuthUrls oauthUrl = OAuthUtils.GetOAuthUrls(env);                
                IPlatformHost host = OAuthUtils.GetSecurePlatformHost(env);

                OAuthConnector connector = new OAuthConnector(oauthUrl, credential);

                PlatformSessionContext ctx = new PlatformSessionContext();
                ctx.AppToken = OAuthHelper.Properties.Settings.Default.PARENT_CONSUMER_KEY;                
                ctx.RequestAuthorizer = connector; 
                ctx.Host = host;

                CompanyService cs = new CompanyService();

                Intuit.Sb.Cdm.CompaniesMetaData companiesData = cs.GetAvailableCompanies(ctx);

                Intuit.Sb.Cdm.CompanyMetaData[] cMetaData = companiesData.CompanyMetaData;

                // A company with the same realm id as the view model's IPPRealm but a different,
                // non-null file name means the realm is tied to another company file.
                foreach (Intuit.Sb.Cdm.CompanyMetaData mData in cMetaData)
                {
                    if ( (QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.IPPRealm == mData.ExternalRealmId) &&
                        ( mData.CompanyFileName != null) &&
                        ( mData.CompanyFileName != QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.CompanyName))
                    {
                        QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.HasAssociatedWithOtherCompanyFile = true; 
                        // Writes the field directly, replacing any earlier text rather than
                        // keeping the first message the way the setter does.
                        m_errorMessage = "The Realm ID has already associate with Other company file: " + mData.CompanyFileName;
                        m_hasError = true;
                        return; 
                    }
                }
            }
            return; 
        }


        /// <summary>
        /// Signs a POST to the given URL with the stored IPP keys and returns only the
        /// Authorization header value, or null when signing fails. The three session URLs are not
        /// requested here.
        /// </summary>
        public string GenerateOAuthAuthorizationHeader(string url)
        {
            // Uses the instance's stored IPP keys, so it gives a usable header only after
            // SetupIPPConnection has filled them.
            OAuthConsumerContext consumerContext = new OAuthConsumerContext()
            {
                ConsumerKey = m_IPPconsumerKey,
                ConsumerSecret = m_IPPconsumerSecret,
                SignatureMethod = "HMAC-SHA1"
            };

            var session = new OAuthSession(consumerContext, "https://intuit.com", "https://intuit.com", "https://intuit.com");
            session.AccessToken = new TokenBase
            {
                Token = m_IPPaccessToken,
                ConsumerKey = m_IPPconsumerKey,
                TokenSecret = m_IPPaccessTokenSecret
            };
            // Puts the OAuth parameters in the header instead of the query or body, which is what
            // GenerateOAuthParametersForHeader then reads back.
            session.ConsumerContext.UseHeaderForOAuthParameters = true;
            var request = session.Request().Post().ForUrl(url);
            try
            {
                request = request.SignWithToken();

            }
            catch (Exception e)
            {
                return null;
            }
            return request.Context.GenerateOAuthParametersForHeader();
        }


        /// <summary>
        /// Returns null when the keys or the URL are missing, or when signing fails.
        /// </summary>
        public static string GenerateOAuthAuthorizationHeaderFromKey(OAuthKeys oKey, string url)
        {
            // Same signing as GenerateOAuthAuthorizationHeader, but with keys passed in, so it
            // needs no instance.
            if ((oKey == null) || (String.IsNullOrEmpty(url)))
            {
                return null; 
            }

            OAuthConsumerContext consumerContext = new OAuthConsumerContext()
            {
                ConsumerKey = oKey.ConsumerKey,
                ConsumerSecret = oKey.ConsumerSecret,
                SignatureMethod = "HMAC-SHA1"
            };

            var session = new OAuthSession(consumerContext, "https://intuit.com", "https://intuit.com", "https://intuit.com");
            session.AccessToken = new TokenBase
            {
                Token = oKey.AccessToken,
                ConsumerKey = oKey.ConsumerKey,
                TokenSecret = oKey.AccessTokenSecret
            };
            session.ConsumerContext.UseHeaderForOAuthParameters = true;
            var request = session.Request().Post().ForUrl(url);
            try
            {
                request = request.SignWithToken();

            }
            catch (Exception e)
            {
                // The signing error is shown in a message box before null comes back.
                MessageBox.Show(e.Message);
                return null;
            }

            return request.Context.GenerateOAuthParametersForHeader();
        }

        /// <summary>
        /// Signs a GET for the URL through the platform OAuthConnector and returns what
        /// GetAuthQueryParamsForGET produces for it. new Uri throws for a URL that is not absolute.
        /// </summary>
        public static string GenerateUrlwithOAuth(OAuthKeys oKey, string url)
        {
            if ((oKey == null) || (String.IsNullOrEmpty(url)))
            {
                return null;
            }

            IOAuthKeyStore credential = new SimpleKeyStore();

            credential.AccessToken = oKey.AccessToken;
            credential.AccessTokenSecret = oKey.AccessTokenSecret;
            credential.ConsumerKey = oKey.ConsumerKey;
            credential.ConsumerSecret = oKey.ConsumerSecret;
            credential.ParentConsumerKey = OAuthHelper.Properties.Settings.Default.PARENT_CONSUMER_KEY;

            OAuthHelper.OAuthEnvironment env = LaunchPadViewModel.Instance.IsRTB ? OAuthHelper.OAuthEnvironment.RTB : OAuthHelper.OAuthEnvironment.Prod;

            IOAuthUrls oauthUrl = OAuthUtils.GetOAuthUrls(env);
            IPlatformHost host = OAuthUtils.GetSecurePlatformHost(env);

            OAuthConnector connector = new OAuthConnector(oauthUrl, credential);

            return connector.GetAuthQueryParamsForGET(new Uri(url));
        }
        /// <summary>
        /// Signs a GET with the given keys and returns the response body. Signing and request
        /// errors are not caught here and reach the caller.
        /// </summary>
        public static string HttpGetWithOAuthFromKey(OAuthKeys oKey, string url)
        {
            if ((oKey == null) || (String.IsNullOrEmpty(url)))
            {
                return null;
            }

            OAuthConsumerContext consumerContext = new OAuthConsumerContext()
            {
                ConsumerKey = oKey.ConsumerKey,
                ConsumerSecret = oKey.ConsumerSecret,
                SignatureMethod = "HMAC-SHA1"
            };

            var session = new OAuthSession(consumerContext, "https://intuit.com", "https://intuit.com", "https://intuit.com");
            session.AccessToken = new TokenBase
            {
                Token = oKey.AccessToken,
                ConsumerKey = oKey.ConsumerKey,
                TokenSecret = oKey.AccessTokenSecret
            };
            session.ConsumerContext.UseHeaderForOAuthParameters = true;
            var request = session.Request().Get().ForUrl(url);
            request = request.SignWithToken();

            return request.ReadBody();
        }



        /// <summary>
        /// Sets header mode on the passed session's consumer context, so the change stays on that
        /// session. Method and URI are set on the request context directly before signing.
        /// </summary>
        public static string GetOAuthHeaderForRequest(IOAuthSession oAuthSession, string method, Uri uri)
        {
            oAuthSession.ConsumerContext.UseHeaderForOAuthParameters = true;
            var request = oAuthSession.Request();
            request.Context.RequestMethod = method;
            request.Context.RawUri = uri;
            request = request.SignWithToken();
            return request.Context.GenerateOAuthParametersForHeader();
        }

        /// <summary>
        /// Builds the same kind of session as the header helpers but leaves header mode for
        /// GetOAuthHeaderForRequest to set. Returns null when the keys or URL are missing.
        /// </summary>
        protected static IOAuthSession CreateOAuthSession(OAuthKeys oKey, string url)
        {
            if ((oKey == null) || (String.IsNullOrEmpty(url)))
            {
                return null;
            }

            OAuthConsumerContext consumerContext = new OAuthConsumerContext()
            {
                ConsumerKey = oKey.ConsumerKey,
                ConsumerSecret = oKey.ConsumerSecret,
                SignatureMethod = "HMAC-SHA1"
            };

            var session = new OAuthSession(consumerContext, "https://intuit.com", "https://intuit.com", "https://intuit.com");
            session.AccessToken = new TokenBase
            {
                Token = oKey.AccessToken,
                ConsumerKey = oKey.ConsumerKey,
                TokenSecret = oKey.AccessTokenSecret
            };

            return session;
        }

        /// <summary>
        /// Reads CookieContainer's private domain table by reflection; if that field does not
        /// exist, InvokeMember throws and the caller's catch takes it.
        /// </summary>
        protected static void BugFixCookieDomain(CookieContainer cookieContainer)
        {
            Type containerType = typeof(CookieContainer);
            Hashtable table = (Hashtable)containerType.InvokeMember("m_domainTable",
                BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Instance,
                null,
                cookieContainer,
                new object[] { });

            // The keys are copied first because writing to the Hashtable while enumerating its own
            // Keys would throw InvalidOperationException.
            ArrayList keys = new ArrayList(table.Keys);
            foreach (string key in keys)
            {
                if (key[0] == '.')
                {
                    string newKey = key.Remove(0, 1);
                    // The dotted entry stays, and both keys now refer to the same object. For
                    // example, an entry under .intuit.com is also found under intuit.com.
                    table[newKey] = table[key];
                }
            }
        }

        /// <summary>
        /// Sends an OAuth-signed GET to the app-center HydrateWebSession page with url as nextUrl
        /// and copies the cookies it collects into the application's cookie store. Every failure,
        /// including a null session from missing keys or URL, is caught and dropped without a
        /// signal.
        /// </summary>
        public static void StartHydrateWebSession_With_OAuth(OAuthKeys key, string url)
        {
            var session = CreateOAuthSession(key, url);
            Uri address = new Uri(LaunchPadViewModel.Instance.AppCenterHost + "/Account/HydrateWebSession?nextUrl=" + url);
            try
            {
                HttpWebRequest request = WebRequest.Create(address) as HttpWebRequest;
                // Redirects are followed with the same cookie container, so cookies set along the
                // redirect chain are collected too.
                request.AllowAutoRedirect = true;
                request.Method = "GET";
                CookieContainer cookieContainer = new CookieContainer();
                request.CookieContainer = cookieContainer;

                string oAuthHeader = GetOAuthHeaderForRequest(session, "GET", address);
                request.Headers.Add("Authorization", oAuthHeader);

                using (HttpWebResponse oAuthResponse = (HttpWebResponse)request.GetResponse())
                {
                    // Domain keys are adjusted before the lookup below so that cookies filed under
                    // a leading-dot domain can match it.
                    BugFixCookieDomain(request.CookieContainer);
                    System.Net.CookieCollection cookies = request.CookieContainer.GetCookies(new System.Uri("http://intuit.com"));
                    foreach (Cookie cookie in cookies)
                    {
                        if (cookie != null)
                        {
                            // Application.SetCookie writes each cookie into the process's cookie
                            // store for the same intuit.com URI.
                            System.Windows.Application.SetCookie(new System.Uri("http://intuit.com"), cookie.ToString());
                        }
                    }

                    using (StreamReader reader = new StreamReader(oAuthResponse.GetResponseStream()))
                    {
                        // The body is read to the end and not used further.
                        string result = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Compares the app token from SetupOAuth with the configured parent consumer key. The
        /// other Is* methods do the same against tokens held by the view model.
        /// </summary>
        public bool IsIDP()
        {
            if (m_appToken == OAuthHelper.Properties.Settings.Default.PARENT_CONSUMER_KEY)
            {
                // IDP
                return true; 
            }

            return false;
        }

        public bool IsIDS()
        {
            if (m_appToken == LaunchPadViewModel.Instance.IDSAppToken)
            {
                return true;
            }
            return false;
        }

        public bool IsSyncMgr()
        {
            if (m_appToken == LaunchPadViewModel.Instance.SyncMgrAppToken)
            {
                return true;
            }

            return false; 
        }

        public bool IsLPEntChecker()
        {
            if (m_appToken == LaunchPadViewModel.Instance.LPEntitlementCheckerToken)
            {
                return true;
            }

            return false; 
        }

        public bool IsLPLogin()
        {
            if (m_appToken == LaunchPadViewModel.Instance.LPLoginToken)
            {
                return true;
            }

            return false; 
        }

        /// <summary>
        /// Removes the load handler first, so no further page loads reach this instance. Then it
        /// publishes the error text and flags for whichever app the token matches. The first
        /// matching Is* branch wins, and IsDone is set in every case.
        /// </summary>
        private void SetDoneState()
        {
            LaunchPadViewModel.Instance.SignInBrowserWindow.RemoveLoadCompletedEventHandler(browser_DocumentCompletedOLBU);
            if (HasError)
            {
                LaunchPadViewModel.Instance.ErrorMessage = ErrorMessage; 
            }

            if (IsIDP())
            {
                LaunchPadViewModel.Instance.HasIDPOAuthError = HasError; 
                if (!HasError)
                {
                    // On success the IDP keys are replaced with a version that also carries the
                    // solution user and request tokens; RTB leaves those two null.
                    LaunchPadViewModel.Instance.IDPKeys = new OAuthKeys(IPPConsumerKey, IPPConsumerSecret, IPPAccessToken, IPPAccessTokenSecret, SolutionUserToken, SolutionRequestToken); 
                }

                LaunchPadViewModel.Instance.IsIDPDone = true; 
            }
            else if (IsIDS())
            {
                LaunchPadViewModel.Instance.HasIDSOAuthError = HasError; 
                LaunchPadViewModel.Instance.IsIDSDone = true; 
            }
            else if (IsSyncMgr())
            {
                LaunchPadViewModel.Instance.HasSyncMgrOAuthError = HasError; 
                LaunchPadViewModel.Instance.IsSyncMgrCheckDone = true;
            }
            else if (IsLPEntChecker())
            {
                LaunchPadViewModel.Instance.HasSyncMgrOAuthError = HasError;
                LaunchPadViewModel.Instance.IsLPEntCheckerDone = true;
            }
            else if (IsLPLogin())
            {
                LaunchPadViewModel.Instance.HasSyncMgrOAuthError = HasError;
                LaunchPadViewModel.Instance.IsLPLoginDone = true;
            }

            m_isDone = true; 
        }

        /// <summary>
        /// Publishes the four IPP keys as soon as the access token is obtained. For the IDP app,
        /// SetDoneState later overwrites them when it adds the solution tokens.
        /// </summary>
        public void SetKeys()
        {
            if (HasError)
            {
                return ; 
            }

            if (IsIDP())
            {
                LaunchPadViewModel.Instance.IDPKeys = new OAuthKeys(IPPConsumerKey, IPPConsumerSecret, IPPAccessToken, IPPAccessTokenSecret);
            }
            else if (IsIDS())
            {
                LaunchPadViewModel.Instance.IDSKeys = new OAuthKeys(IPPConsumerKey, IPPConsumerSecret, IPPAccessToken, IPPAccessTokenSecret); 
            }
            else if (IsSyncMgr())
            {
                LaunchPadViewModel.Instance.SyncMgrKeys = new OAuthKeys(IPPConsumerKey, IPPConsumerSecret, IPPAccessToken, IPPAccessTokenSecret);
            }
            else if (IsLPEntChecker())
            {
                 LaunchPadViewModel.Instance.LpEntCheckerKeys = new OAuthKeys(IPPConsumerKey, IPPConsumerSecret, IPPAccessToken, IPPAccessTokenSecret);
            }
            else if (IsLPLogin())
            {
                LaunchPadViewModel.Instance.LpLoginKeys = new OAuthKeys(IPPConsumerKey, IPPConsumerSecret, IPPAccessToken, IPPAccessTokenSecret);
            }
        }

        #endregion Public Methods

    }
}
