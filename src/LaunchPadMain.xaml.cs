/*
 * Runs the launch pad's startup flow when the window loads. It reports status and versions, can
 * show a pre-activation dialog, and then shows a modal sign-in window owned by the host window
 * handle. The dialog result and the view-model state then decide whether a progress window runs
 * and whether the landing UI command goes to the host. Errors and caught exceptions are shown in
 * modal message boxes, and each box clears the stored OAuth token. The local flags doClean,
 * showItems, showConfirmMessage and launchPadTimedOut carry the outcome to Cleanup, which closes
 * the window and decides whether the view-model singleton is reset.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;


using System.Reflection;




using QBAppLaunchPad.Utils;
using QBAppLaunchPad.ViewModel;
using QBAppLaunchPad.Windows;

namespace QBAppLaunchPad
{
    /// <summary>
    /// Interaction logic for LaunchPadMain.xaml
    /// </summary>
    
    public partial class LaunchPadMain : Window
    {
        [DllImport("User32.dll")]
        static extern IntPtr SetParent(IntPtr hWnd, IntPtr hParent);
        /// <summary>
        /// Zero means no owner handle, so dialogs opened before QBParent is set get no native
        /// owner.
        /// </summary>
        IntPtr _qbParent = (IntPtr)0;
		/// <summary>
		/// Defaults to true, so the pre-activation step runs unless a caller turns it off before
		/// the window loads.
		/// </summary>
		bool _showPreActivationWindow = true;

        public LaunchPadMain()
        {
            InitializeComponent();
            // The flow runs from Loaded rather than the constructor, so callers can set QBParent
            // and ShowPreActivationWindow between construction and showing the window.
            Loaded += new RoutedEventHandler(QBAppLaunchPadMain_Loaded);
        }
		
        /// <summary>
        /// Checks run in a fixed order and the first match wins. An inactive subscription returns
        /// at once, and an empty bundle realm means not provisioned. If the view model has a realm,
        /// only the realm is compared, so realm "A" against bundle "B" gives kMismatchProfile. Only
        /// when the view-model realm is empty is a non-empty bundle company name compared,
        /// case-sensitively, so "X" against "Y" gives kAssociateWithOtherCompany.
        /// </summary>
        private QBAppLaunchPad.Windows.DetailMessageBox.LPErrorTypes verifyRealmAndCoName(
            bool isSubscribed, string bundleRealm, string bundleCompanyName)
        {
            QBAppLaunchPad.Windows.DetailMessageBox.LPErrorTypes errType 
                = QBAppLaunchPad.Windows.DetailMessageBox.LPErrorTypes.kNoErrorType;
            if (!isSubscribed)
            {
                return Windows.DetailMessageBox.LPErrorTypes.kInactiveSubscription;
            }

            if (String.IsNullOrEmpty(bundleRealm))
            {
                errType = Windows.DetailMessageBox.LPErrorTypes.kNotProvisioned;
            }
            else if (!String.IsNullOrEmpty(LaunchPadViewModel.Instance.Realm))
            {
                if (LaunchPadViewModel.Instance.Realm != bundleRealm)
                {
                    errType = Windows.DetailMessageBox.LPErrorTypes.kMismatchProfile;
                }
            }
            else if (!String.IsNullOrEmpty(bundleCompanyName) 
                && !String.Equals(bundleCompanyName, LaunchPadViewModel.Instance.CompanyName))
            {
                errType = Windows.DetailMessageBox.LPErrorTypes.kAssociateWithOtherCompany;
            }
            return errType;
        }

        private void QBAppLaunchPadMain_Loaded(object sender, RoutedEventArgs e)
        {
            LaunchPadViewModel.Instance.RaiseSetupPosition();
            bool launchPadTimedOut = false;
            bool showConfirmMessage = false;

            ProxyToQB.LoadingLaunchPadStatus();

            // Stays true unless an error path or the catch clears it. When false, the token is not
            // saved and Cleanup resets the view model.
            bool doClean = true;
            // Becomes true only when a successful sign-in leaves at least one entry in
            // NameListOfAppItemsDictionary.
            bool showItems = false;
            // Starts as true so that when the state is not kStarting and no sign-in dialog is shown,
            // the success branch below still runs.
            bool? lastDialogResult = true;


            try
            {
                // For tracking:  Get the app version and note it for tracking.
                //
                Version appVersion = Assembly.GetExecutingAssembly().GetName().Version;
                string lpVersion = appVersion.Major + "." + appVersion.Minor + "."
                                    + appVersion.Build + "." + appVersion.Revision;

                // Note the QB version so that we can include it in our tracking.
                //
                ProxyToQB.GetQBVersion();
                LaunchPadViewModel.Instance.DoTracking("QB Version: " 
                    + LaunchPadViewModel.Instance.QBVersion + "_LaunchPad Version: " + lpVersion);

                // Sign-in only happens in the kStarting state. In any other state, lastDialogResult
                // stays true and the flow goes straight to the item check.
                if ( doClean && LaunchPadViewModel.Instance.CurrentState == LaunchPadViewModel.LaunchPadState.kStarting ) 
                {
                    // Associate all entitled apps and display launch pad landing page
                    //
                    if ( this.ShowPreActivationWindow )
                    {
                        // The entitlement check runs only when no apps were auto-detected yet. The
                        // Count is read again afterward, so the dialog appears only if that check
                        // or an earlier one found apps.
                        if ( LaunchPadViewModel.Instance.LaunchpadAutoDetectedApps.Count == 0 )
                        {
                            LaunchPadViewModel.Instance.CheckEntitlement(false, false);
                        }

                        if ( LaunchPadViewModel.Instance.LaunchpadAutoDetectedApps.Count > 0 )
                        {
                            // Refreshes the collection view so the dialog lists the current
                            // auto-detected apps.
                            LaunchPadViewModel.Instance.LaunchpadAutoDetectedAppsView.Refresh();

                            PreActivationWindow puw = new PreActivationWindow();
                            puw.ShowDialog();
                            // Unless the user chose to continue, the view model is reset and
                            // sign-in is skipped entirely.
                            if (!puw.ContinueSelected)
                            {
                                Cleanup(true);                            
                                return;   // Nothing to associate or install or needs to sync first.
                            }
                        }
                    }
  
                    LaunchPadViewModel.Instance.DebugTiming("Starting QBAppSignIn");

                    // Prep the OAuth token in case we need to auth into our login PC Web Session
                    //
                    if (LaunchPadViewModel.Instance.HasLoginOAuth)
                    {
                        // Starts hydrating the web session with the login keys before the sign-in
                        // window navigates, and only when login OAuth data is present.
                        IPPOAuthUtils.StartHydrateWebSession_With_OAuth(LaunchPadViewModel.Instance.LpLoginKeys, LaunchPadViewModel.Instance.UrlToPingCheck);
                    }

                    // Login to the PC Web Session with the new OAuth 
                    //
                    LaunchPadViewModel.Instance.SignInBrowserWindow = new QBAppSignIn();
                    LaunchPadViewModel.Instance.SignInBrowserWindow.Navigate(LaunchPadViewModel.Instance.LoginUrl);
                    // The owner is set through interop because the host is a native handle rather
                    // than a WPF window.
                    WindowInteropHelper qbAppsandServicesViewModel = new WindowInteropHelper(LaunchPadViewModel.Instance.SignInBrowserWindow);
                    qbAppsandServicesViewModel.Owner = this.QBParent;
                    // ShowDialog returns a nullable bool. The result feeds both the success test
                    // below and the later state test.
                    lastDialogResult = LaunchPadViewModel.Instance.SignInBrowserWindow.ShowDialog();     
                }



                // If doClean is false, then an exception was caught.
                // If lastDilaogResult.HasValue is false, then no value was returned.
                //  (That can happen when the Windows Web Browser control is closed by QB.)
                // If lastDialogResult = TRUE then the user clicked Finish
                // Otherwise, 
                //    User aborted 
                //    some unforseen error occurred
                //    authentication failed
                //
                if (doClean && lastDialogResult.HasValue && lastDialogResult == true)
                {
                    // For example, a dictionary with three entries sets showItems to true. With
                    // zero entries, a message based on RespErrorType is shown, which also clears
                    // the token.
                    showItems = LaunchPadViewModel.Instance.NameListOfAppItemsDictionary.Count() > 0;
                    if (!showItems)
                    {
                        ShowMessage(LaunchPadViewModel.Instance.RespErrorType);
                    }
                    
                }
                else
                {
                    // The flag is set before the call, so SetupLPEntCheckerOAuth runs with
                    // LoginOAuthOnly already true.
                    LaunchPadViewModel.Instance.LoginOAuthOnly = true;
                    LaunchPadViewModel.Instance.SetupLPEntCheckerOAuth();
                }

                // At this point, showItems indicates that there is something to show.
                // It must also be true that the LaunchPad state is valid and that the
                // Windows Web Browser Control has been closed.  On success, LoginOAuthOnly == false
                // On failure, LoginOAuthOnly == true.
                //
                if (showItems 
                    && LaunchPadViewModel.Instance.CurrentState != LaunchPadViewModel.LaunchPadState.kShowLaunchPad
                    && (LaunchPadViewModel.Instance.CurrentState == LaunchPadViewModel.LaunchPadState.kFisishedLogin
                        || (lastDialogResult.HasValue && lastDialogResult == true)
                        )   )
                {
                    // Setup is skipped when a sync error already exists.
                    if (!LaunchPadViewModel.Instance.HasSyncMgrOAuthError)
                    {
                        LaunchPadViewModel.Instance.SetupLPEntCheckerOAuth();
                    }

                    // The flag is read again after the setup call, so a sync error present after
                    // setup blocks the progress window and the landing UI.
                    if (LaunchPadViewModel.Instance.HasSyncMgrOAuthError)
                    {
                        // Pairs doClean false with showConfirmMessage true, which forces
                        // Cleanup(true) and skips saving the token.
                        doClean = false;
                        showConfirmMessage = true;
                    }
                  
                    if (doClean && LaunchPadViewModel.Instance.SignInBrowserWindow != null)
                    {                        
                        // The progress window runs only if a sign-in window was created, which
                        // happens on the kStarting path.
                        GetOAuthTokenProgressMessage tokenWindow = new GetOAuthTokenProgressMessage();
                        tokenWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        WindowInteropHelper qbAppsandServicesViewModel = new WindowInteropHelper(tokenWindow);
                        qbAppsandServicesViewModel.Owner = this.QBParent;
                        tokenWindow.ProgressText = "Getting Apps ...";
                        tokenWindow.showWindow();
                        // A user closing the progress window counts as a timeout. The error check
                        // and the landing UI are then skipped, and Cleanup(true) runs.
                        launchPadTimedOut = tokenWindow.ClosedByUser;
                    }
                }

                if ( !launchPadTimedOut )
                {
                    // Any of the three OAuth error flags shows the view model's ErrorMessage and
                    // cancels the clean finish.
                    if (LaunchPadViewModel.Instance.HasSyncMgrOAuthError 
                        || LaunchPadViewModel.Instance.HasIDPOAuthError
                        || LaunchPadViewModel.Instance.HasIDSOAuthError)
                    {
                        doClean = false;
                        showConfirmMessage = true;
                        ShowMessage("QuickBooks Apps and Services", LaunchPadViewModel.Instance.ErrorMessage);
                    }

                    if (doClean)
                    {
                        if (showItems)
                        {
                            // The landing UI opens only in these three states. Other states fall
                            // through to Cleanup(false) without opening it.
                            if (LaunchPadViewModel.Instance.CurrentState == LaunchPadViewModel.LaunchPadState.kFisishedLogin
                               || LaunchPadViewModel.Instance.CurrentState == LaunchPadViewModel.LaunchPadState.kConfirmedContinue
                               || LaunchPadViewModel.Instance.CurrentState == LaunchPadViewModel.LaunchPadState.kShowLaunchPad)
                            {
                                // Add-ons are allowed on the web browser control before the host
                                // is told to open the landing UI.
                                InternetConnection.allowAddonsToRunOnWebBrowserControl();
                                ProxyToQB.ExecQBCommand("qbw:appLaunchPadLandingUI");

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception in the flow ends here. Its message is shown, which clears the
                // token, and the view model is marked for reset.
                ShowMessage("QuickBooks Apps and Services", ex.Message);
                doClean = false;
                showConfirmMessage = true;
            }

            if (doClean)
            {
                // The token is saved only when no error path and no exception cleared doClean.
                LaunchPadViewModel.Instance.SaveOAuthTokenString();
            }

            // Every place that clears doClean also sets showConfirmMessage, so the else branch
            // runs only when doClean and showItems are true and there was no timeout. For example,
            // a clean sign-in with three items and no error keeps the view model with
            // Cleanup(false).
            if ((doClean && !showItems)
                || (showConfirmMessage || launchPadTimedOut))
            {
                Cleanup(true);
            }
            else
            {
                Cleanup(false);
            }
        }

        /// <summary>
        /// Closes this window first, then optionally resets the view-model singleton, and finally
        /// re-allows add-ons on the browser control.
        /// </summary>
        private void Cleanup(bool cleanUpViewModel)
        {
            this.Close();
            if ( cleanUpViewModel )
            {
                LaunchPadViewModel.Cleanup();
            }
            QBAppLaunchPad.Utils.InternetConnection.allowAddonsToRunOnWebBrowserControl();
        }

        /// <summary>
        /// Shows a modal box with a free-text title and content, owned by the host handle. It
        /// clears the stored OAuth token only after the box is closed.
        /// </summary>
        private void ShowMessage(String title, String contentText)
        {
            DetailMessageBox lpView = new DetailMessageBox(title, contentText);
            WindowInteropHelper lpWindowHelper = new WindowInteropHelper(lpView);
            lpWindowHelper.Owner = this.QBParent;
            lpView.ShowDialog();

            LaunchPadViewModel.Instance.ClearOAuthTokenString();
        }

        /// <summary>
        /// Same as the text overload, but the box builds its content from an LPErrorTypes value.
        /// </summary>
        private void ShowMessage(QBAppLaunchPad.Windows.DetailMessageBox.LPErrorTypes errType)
        {
            DetailMessageBox lpView = new DetailMessageBox(errType);
            WindowInteropHelper lpWindowHelper = new WindowInteropHelper(lpView);
            lpWindowHelper.Owner = this.QBParent;
            lpView.ShowDialog();

            LaunchPadViewModel.Instance.ClearOAuthTokenString();
        }

        /// <summary>
        /// Shows one modal box per LPErrorTypes value except kNoErrorType, in ascending order of
        /// underlying value. Each box clears the token.
        /// </summary>
        private void ShowAllErrorMessages()
        {
            foreach (QBAppLaunchPad.Windows.DetailMessageBox.LPErrorTypes errType in 
                Enum.GetValues(typeof(QBAppLaunchPad.Windows.DetailMessageBox.LPErrorTypes)))
            {
                if (errType != QBAppLaunchPad.Windows.DetailMessageBox.LPErrorTypes.kNoErrorType)
                {
                    ShowMessage(errType);
                }
            }
        }

        /// <summary>
        /// The setter also pushes the handle into the view-model singleton, so this window and the
        /// view model share the same owner handle.
        /// </summary>
        public IntPtr QBParent
        {
            get 
            {
                return _qbParent;
            }
            set
            {
                _qbParent = value;
                LaunchPadViewModel.Instance.QBParent = value; 
            } 
        }

        public bool ShowPreActivationWindow
        {
            get { return _showPreActivationWindow; }
            set { _showPreActivationWindow = value; }
        }

        /// <summary>
        /// A host command string in the same qbw: form as the one passed to ExecQBCommand.
        /// </summary>
        private const string kQBCommandCloseWPFContainer = "qbw:CloseQBAppLaunchPad";
    }
}
