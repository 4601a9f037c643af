/*
 * Hosts a web browser for sign-in and watches each loaded page for an in-product setup reply. A
 * page whose text holds that reply is cleaned, deserialized into the shared view model's
 * SignInResponse and checked for a new purchase. If none is found, one retry login is started for
 * an app from the empty-realm list; after that the dialog closes with a true result. A spinner
 * covers the browser from window load until each page finishes loading. F3 and F4 fetch an
 * entitlement response, by license number or OAuth, and show it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using QBAppLaunchPad.ViewModel;
using QBAppLaunchPad.Utils;
using mshtml;
using System.IO;
using System.Xml.Serialization;

namespace QBAppLaunchPad.Windows
{
    /// <summary>
    /// Interaction logic for QBAppSignIn.xaml
    /// </summary>
    public partial class QBAppSignIn : Window
    {
        /// <summary>
        /// Set once the single retry navigation has been started and never cleared here, so a
        /// second reply without a new purchase closes the dialog instead of retrying again.
        /// </summary>
        bool _isSecondIPPCall = false;
        public QBAppSignIn()
        {
            InitializeComponent();
        }

        public void Navigate(string url)
        {
            // The Uri constructor throws on a malformed or relative string, so callers must pass
            // an absolute URL.
            Uri uri = new Uri(url);
            LaunchPadViewModel.Instance.DebugTiming("Starting Navigate: URL: " + url);                
            oAuthWebBrowser.Navigate(uri);
        }

        public void NavigateWithOAuth(string url, string oAuthHeader)
        {
            Uri uri = new Uri(url);
            LaunchPadViewModel.Instance.DebugTiming("Starting Navigate: URL: " + url + "\r\nOAuth Header: [hidden]");                
            // The header text goes in the browser's additional-headers argument; the timing log
            // masks it and records only the URL.
            oAuthWebBrowser.Navigate(uri, null, null, oAuthHeader);
        }

        public WebBrowser OAuthBrowser
        {
            get { return oAuthWebBrowser; }
        }

        /// <summary>
        /// Handlers added here run alongside the window's own LoadCompleted handler on every page
        /// load until removed with RemoveLoadCompletedEventHandler.
        /// </summary>
        public void AddLoadCompletedEventHandler(LoadCompletedEventHandler handler)
        {
            if (handler != null) // don't add a null event handler
                {
                oAuthWebBrowser.LoadCompleted += handler;
                    }
        }

        public void RemoveLoadCompletedEventHandler(LoadCompletedEventHandler handler)
        {
            if (handler != null) // don't remove a null event handler
                {
                oAuthWebBrowser.LoadCompleted -= handler;
            }
        }

        /// <summary>
        /// Meant to be attached to LoadCompleted: it detaches itself first, so only the first page
        /// load after sign-out clears the token, closes the landing page and asks the host to
        /// reopen the launch pad.
        /// </summary>
        public void oAuthWebBrowser_SignOutCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            oAuthWebBrowser.LoadCompleted -= oAuthWebBrowser_SignOutCompleted;
            
            LaunchPadViewModel.Instance.ClearOAuthTokenString();

            ProxyToQB.CloseLandingPage(LaunchPadViewModel.Instance.WpfWindow);
            ProxyToQB.ExecQBCommand("qbw:appLaunchPad");  
        }
      
        private void oAuthWebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            EndSpinner();
          
            // Runs on every page load, before the page is checked for a setup reply.
            InternetConnection.allowAddonsToRunOnWebBrowserControl();

            //Remove Scroll Bars
            HTMLDocumentClass oDocument = (HTMLDocumentClass)oAuthWebBrowser.Document;
            if (oDocument != null)
            {
                LaunchPadViewModel.Instance.DebugTiming("LoadCompleted: URL: " + oDocument.url);
                oDocument.body.style.overflow = "hidden";
            }

            // If the document is null, the dereference below throws and the empty catch swallows
            // it, leaving the window open on the current page. A setup reply that cannot be read
            // ends the dialog with a false result.
            try
            {
                if (oDocument.body.innerText != null)
                {
                    // Only pages containing this element name count as a setup reply; any other
                    // page leaves the window open for the user.
                    if (oDocument.body.innerText.Contains("InProductSetupResponse"))
                    {
                        //this is what IPP expects, so it will not be localized and UTF8, so work around this.
                        string responseXML = oDocument.body.innerText;
                        // Line breaks followed by a dash are removed before plain line breaks so
                        // the dash goes with them, for example "a\r\n-<b>" becomes "a<b>"; the
                        // reverse order would leave "a-<b>".
                        responseXML = responseXML.Replace("\r\n-", "");
                        responseXML = responseXML.Replace("\r\n", "");
                        responseXML = responseXML.Trim();

                        TextReader tr = new StringReader(responseXML);
                        var xmlSerializer = new XmlSerializer(typeof(InProductSetupResponse));
                        // Stored on the shared view model before FindNewAppFromIPSU is called.
                        LaunchPadViewModel.Instance.SignInResponse = (InProductSetupResponse)xmlSerializer.Deserialize(tr);
                        bool foundNewPurchase = LaunchPadViewModel.Instance.FindNewAppFromIPSU();
                        if (foundNewPurchase == false && _isSecondIPPCall == false)
                        {
                            // Set before navigating, so the reply loaded by the retry page closes
                            // the dialog rather than starting another retry.
                            _isSecondIPPCall = true;
                            if (LaunchPadViewModel.Instance.EmptyRealmList.Count > 0)
                            {
                                // Bundle apps are tried first. The first one found shows the
                                // spinner and navigates to its login URL, and the return keeps the
                                // dialog open for that page's reply.
                                foreach (ApplicationItem app in LaunchPadViewModel.Instance.EmptyRealmList)
                                {
                                    if (app != null && app.IsBundle == true)
                                    {
                                        StartSpinner();
                                        Navigate(LaunchPadViewModel.Instance.LoginUrlWithAppId(app.ApplicationID));
                                        return;
                                    }
                                }
                                
                                //not found in bundle apps, try to find an IDP app that will relaunch IPP so we can try again.
                                foreach (ApplicationItem app in LaunchPadViewModel.Instance.EmptyRealmList)
                                {
                                    if (app != null && LaunchPadViewModel.Instance.isIDP(app.ApplicationID))
                                    {
                                        StartSpinner();
                                        Navigate(LaunchPadViewModel.Instance.LoginUrlWithAppId(app.ApplicationID));
                                        return;
                                    }
                                }
                            }
                        }
                        // Reached when a new purchase was found, a retry was already made, or no
                        // app in the empty-realm list was a bundle or IDP app.
                        this.DialogResult = true;
                        this.Close();
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // The serializer reports an unreadable reply this way. A result already set
                // stays.
                if (this.DialogResult == null)
                {
                    this.DialogResult = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void closeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button stays pressed.
            DragMove();
        }

        /// <summary>
        /// Detaches the browser handlers and restores the browser's visibility when the window
        /// unloads.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (oAuthWebBrowser != null)
            {
                oAuthWebBrowser.LoadCompleted -= oAuthWebBrowser_LoadCompleted;
                oAuthWebBrowser.Navigated -= oAuthWebBrowser_Navigated;
                oAuthWebBrowser.Navigating -= oAuthWebBrowser_Navigating;
            }
            
            EndSpinner();
        }

        private void oAuthWebBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Logs the URL of the browser's current Document, not the target in e.Uri.
            HTMLDocumentClass oDocument = (HTMLDocumentClass)oAuthWebBrowser.Document;
            if (oDocument != null)
            {
                LaunchPadViewModel.Instance.DebugTiming("Navigating: URL: " + oDocument.url);                
            }
        }

        private void oAuthWebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            HTMLDocumentClass oDocument = (HTMLDocumentClass)oAuthWebBrowser.Document;
            if (oDocument != null)
            {
                LaunchPadViewModel.Instance.DebugTiming("Navigated: URL: " + oDocument.url);                
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The spinner stays up until the first LoadCompleted calls EndSpinner.
            StartSpinner();
        }

        private void StartSpinner()
        {
            // StartSpinner and EndSpinner toggle the same three elements in opposite ways, so the
            // spinner and the page are never visible together.
            circularProgress.Visibility = Visibility.Visible;
            oAuthWebBrowser.Visibility = Visibility.Hidden;
            Bubble.Visibility = Visibility.Hidden;
        }

        private void EndSpinner()
        {
            circularProgress.Visibility = Visibility.Hidden;
            oAuthWebBrowser.Visibility = Visibility.Visible;
            Bubble.Visibility = Visibility.Visible;
        }

        //Hot key for testing
        private void Window_OnKeyDwon(object sender, KeyEventArgs e)
        {
            // F4 checks entitlements with OAuth; F3 uses the license number.
            if (e.Key == Key.F4)
            {
                e.Handled = true;
                validateResponseXML(true);
            }

            if (e.Key == Key.F3)
            {
                e.Handled = true;
                validateResponseXML(false);
            }
        }

        /// <summary>
        /// Picks the URL to query, fetches the response, and shows it only when LoadResponseXML
        /// accepts it. A false result shows nothing, and any exception is shown as a message box.
        /// </summary>
        private void validateResponseXML(bool isOAuth)
        {
            string url = LaunchPadViewModel.Instance.CheckAccountEntitlementsUrl;
            string licenseUrl = LaunchPadViewModel.Instance.UrlToCheckEntitlementWithLicense;
            // The license URL is the base entitlement URL with LicenseInfo appended directly, with
            // no separator added.
            licenseUrl += LaunchPadViewModel.Instance.LicenseInfo;
            string checkUrl = url;
            if (isOAuth == false)
                checkUrl = licenseUrl;

            string response = "";
            try
            {
                if (isOAuth == true)
                {
                    response = IPPOAuthUtils.HttpGetWithOAuthFromKey(LaunchPadViewModel.Instance.LpLoginKeys, checkUrl);
                }
                else
                {
                    // ConnectTo writes the body into response by reference; if it leaves it empty,
                    // LoadResponseXML gets an empty string.
                    InternetConnection.ConnectTo(checkUrl, null, ref response);
                }
                bool success = LaunchPadViewModel.Instance.LoadResponseXML(true, response);
                if (success == true)
                {
                    if (isOAuth == true)
                        MessageBox.Show("Using OAuth:" + "\r\nurl: " + checkUrl + "\r\n" + response);
                    else
                        MessageBox.Show("Using License Number:" + "\r\nurl: " + checkUrl + "\r\n" + response);
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }
    }
}
