using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Web;
using System.ComponentModel;

using QBAppLaunchPad.ViewModel;
using QBAppLaunchPad.Utils;

namespace QBAppLaunchPad.Windows
{
    public partial class LaunchPadUserControl : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed control; each new instance replaces it, so only one
        /// landing page is expected to exist at a time.
        /// </summary>
        private static LaunchPadUserControl instance;
        public static LaunchPadUserControl Instance
        {
            get
            {
                return instance;
            }
        }

        // background worker
        private System.ComponentModel.BackgroundWorker _bw = new System.ComponentModel.BackgroundWorker();

        // constructor
        public LaunchPadUserControl()
        {
            // Set before InitializeComponent so anything reached during XAML loading already sees
            // this instance through Instance.
            instance = this;

            InitializeComponent();

            // can only assume that if the app is running in advance that something is in process.
            // OR you could call the sync manager status to determine if there is an instance running
            if (!LaunchPadViewModel.Instance.IsSyncCompleted)
            {
                // Mark each feature as in progress before the first render, so the page shows
                // progress instead of an activate button while Loaded starts the work below.
                LaunchPadViewModel.Instance.IsSyncInProgress = true;
            }

            if (!LaunchPadViewModel.Instance.HasDataProtect)
            {
                LaunchPadViewModel.Instance.IsDataProtectInProgress = true;
            }

            if (!LaunchPadViewModel.Instance.HasQBDocMan)
            {
                LaunchPadViewModel.Instance.IsQBDocManInProgress = true;
            }


            // put event here if you wish to do cleanup
            this.Unloaded += new RoutedEventHandler(LaunchPadUserControl_UnLoaded);

            // do startup tasks here
            this.Loaded += new RoutedEventHandler(LaunchPadUserControl_Loaded);

        }

        // for background worker
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker polls until the view model reports sync completed; cancellation is only
            // checked after each poll, so stopping can take up to one sleep plus one status call.
            BackgroundWorker worker = sender as BackgroundWorker;

            // wait for things to get warmed up
            System.Threading.Thread.Sleep(20000);

            // start talking to QB
            // QB is doing things on startup, make sure it is up.
            while (!LaunchPadViewModel.Instance.IsSyncCompleted)
            {
                // wait for things to get warmed up
                System.Threading.Thread.Sleep(3000);

                // tell QB to send me something
                ProxyToQB.CheckSyncMgrStatus();

                // Checked after the status call, so one more CheckSyncMgrStatus can run after
                // CancelAsync has been requested.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Nothing happens on completion, cancelled or not; sync state is read from the view model,
        /// not from this result.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // The user canceled the operation.
                return;
            }
        }

        // this is for future should we choose to send back % complete;
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }


        /// <summary>
        /// Records the page view first, then sets the state, then starts sync and whichever of the
        /// three activations are still missing.
        /// </summary>
        private void LaunchPadUserControl_Loaded(object sender, RoutedEventArgs e)
        {

            LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.ShowLandingPage);

            LaunchPadViewModel.Instance.CurrentState = LaunchPadViewModel.LaunchPadState.kShowLaunchPad;


            // BACKGROUD WORKER START
            // function tied to background worked
            _bw.WorkerReportsProgress = true;
            // Must be true for the CancelAsync call in the Unloaded handler to be accepted.
            _bw.WorkerSupportsCancellation = true;

            // Handlers are attached on every Loaded, and Loaded can fire more than once, so a
            // handler could be attached twice; RunWorkerAsync is not called here.
            _bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            _bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            _bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            // Sync is started whether or not the other features are already active, before the
            // early return below.
            if (!LaunchPadViewModel.Instance.IsSyncCompleted)
            {
                LaunchPadViewModel.Instance.StartSyncMgr();
            }


            // When all three are active, only tracking is sent; the in-progress flags set in the
            // constructor must be cleared here, since nothing else will finish them.
            if (LaunchPadViewModel.Instance.HasQBConnect && LaunchPadViewModel.Instance.HasDataProtect && LaunchPadViewModel.Instance.HasQBDocMan)
            {
                LaunchPadViewModel.Instance.IsDataProtectInProgress = false; // doing this because we do not call InvokeIDPSetup below.
                LaunchPadViewModel.Instance.IsQBDocManInProgress = false; // doing this because we do not call AtivateDocMan below.
                LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.QBConnectAlreadyActivated);
                LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.IntuitDataProtectAlreadyActivated);
                LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.DocumentManagementAlreadyActivated);
                return;
            }


            if (!LaunchPadViewModel.Instance.HasQBConnect)
            {
                LaunchPadViewModel.Instance.UploadWATemplate(); // also sets status of: LaunchPadViewModel.Instance.IsTemplateUploadInProgress
            }
            else
            {
                LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.QBConnectAlreadyActivated);
            }

            // QBES IDP attempts to connect to IDP by calling either InvokeIDP or InvokeIDPSetup
// QB IDP does not do anything to start IDP, this means I have to trigger it at startup by calling InvokeIDPSetup
            if (!LaunchPadViewModel.Instance.HasDataProtect)
            {
                // The argument is null because no click started this call.
                LaunchPadViewModel.Instance.InvokeIDPSetup(null);
            }
            else
            {
                LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.IntuitDataProtectAlreadyActivated);
            }


            if (!LaunchPadViewModel.Instance.HasQBDocMan)
            {
                LaunchPadViewModel.Instance.ActivateDocMan(null);
            }
            else
            {
                LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.DocumentManagementAlreadyActivated);
            }
            
            
        }


        /// <summary>
        /// Order matters: tracking reads the final flags, then the status is saved, and only then
        /// does Cleanup tear down the view model.
        /// </summary>
        private void LaunchPadUserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed so a second unload does not repeat the tracking and the status save.
            this.Unloaded -= new RoutedEventHandler(LaunchPadUserControl_UnLoaded);

            InternetConnection.allowAddonsToRunOnWebBrowserControl();

            // Always true once Loaded has run; CancelAsync is harmless when the worker is not
            // running.
            if ( _bw.WorkerSupportsCancellation )
            {
                // if background worker is still running
                _bw.CancelAsync();
            }

            // let the next go round know if user went down the happy path. Is everything activated.
            bool happyPathEndReached = false;
            // Counts as a happy path only when all three features are active and sync finished
            // without error; a cancelled or failed sync leaves it false.
            if (LaunchPadViewModel.Instance.HasQBConnect && LaunchPadViewModel.Instance.HasDataProtect && LaunchPadViewModel.Instance.HasQBDocMan)
            {
                if (LaunchPadViewModel.Instance.IsSyncCompleted && !LaunchPadViewModel.Instance.IsSyncCompletedWithError)
                {
                    happyPathEndReached = true;
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.SuccessfulCloseLandingPage);
                }

            }


            // Close Landing Page Tracking QB Connect Status
            if (!LaunchPadViewModel.Instance.HasQBConnect)
            {
                // Each feature that is still inactive reports either in progress or not activated,
                // never both.
                if (LaunchPadViewModel.Instance.IsTemplateUploadInProgress)
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageQBConnectInProgress);
                }
                else
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageQBConnectNotActivated);
                }
            }

            // Close Landing Page Tracking QBDocMan Status
            if (!LaunchPadViewModel.Instance.HasQBDocMan)
            {
                if (LaunchPadViewModel.Instance.IsQBDocManInProgress)
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageDocManInProgress);
                }
                else
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageDocManNotActivated);
                }
            }

            // Close Landing Page Tracking IDP Status
            if (!LaunchPadViewModel.Instance.HasDataProtect)
            {
                if (LaunchPadViewModel.Instance.IsDataProtectInProgress)
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageIDPInProgress);
                }
                else
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageIDPNotActivated);
                }
            }

            // Close Landing Page Tracking Sync Status

            if (LaunchPadViewModel.Instance.IsSyncInProgress)
            {
                LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageSyncInProgress);
            }

            // A cancelled sync also sets the error flag, so cancellation is told apart here from a
            // real error.
            if (LaunchPadViewModel.Instance.IsSyncCompleted && LaunchPadViewModel.Instance.IsSyncCompletedWithError)
            {
                if (LaunchPadViewModel.Instance.IsSyncCancelled)
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageSyncWasCancelled);
                }
                else
                {
                    LaunchPadViewModel.Instance.DoTracking(OmnitureTracking.AccessPoint.CloseLandingPageSyncError);
                }
            }

            
            // save prefs
            ProxyToQB.SaveLaunchPadStatus(happyPathEndReached, LaunchPadViewModel.Instance.HasSetUpError, LaunchPadViewModel.Instance.LastCheckServerTime, LaunchPadViewModel.Instance.ReminderMe);

            // Must come after SaveLaunchPadStatus, which still reads values from the view model
            // instance.
            LaunchPadViewModel.Cleanup();

            // Runs last, after the landing page state has been saved.
            ProxyToQB.ShowOneTimeMessage();
        }


        /// <summary>
        /// Shows a window as a modal child of the native host window, so it centers over that
        /// window and blocks it until closed.
        /// </summary>
        private Nullable<bool> showModalDialog(Window modelWin)
        {
            Nullable<bool> result = false;
            WindowInteropHelper helper = new WindowInteropHelper(modelWin);
            // Owner is set through the native handle because the host window is not a WPF Window.
            helper.Owner = LaunchPadViewModel.Instance.QBParent;
            modelWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            result = modelWin.ShowDialog();
            return result;
        }


        private void qbConnectButton_Click(object sender, RoutedEventArgs e)
        {
            LaunchPadViewModel.Instance.StartSyncMgr();
        }

        private void DataProtectButton_Click(object sender, RoutedEventArgs e)
        {
            LaunchPadViewModel.Instance.InvokeIDPSetup(null);
        }

        private void qbDocManButton_Click(object sender, RoutedEventArgs e)
        {
            LaunchPadViewModel.Instance.ActivateDocMan(null);
        }

        #region button mock data
        private void UploadTemplateButton_Click(object sender, RoutedEventArgs e)
        {
            LaunchPadViewModel.Instance.UploadWATemplate();
        }
        #endregion button mock data

        #region internal link code

        // allow the user to launch the dlg to understand what to do next
        private void QBC_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HowToAccess_QBC qbcWin = new HowToAccess_QBC();

            showModalDialog(qbcWin);
        }

        private void IDP_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HowToAccess_IDP idpWin = new HowToAccess_IDP();

            showModalDialog(idpWin);
        }

        private void QBAD_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HowToAccess_QBAD qbadWin = new HowToAccess_QBAD();

            showModalDialog(qbadWin);
        }

        /// <summary>
        /// Marked handled so the click does not reach the host application as well.
        /// </summary>
        private void goQBC_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // we don't want the user application to receive the click event
            e.Handled = true;

            LaunchPadViewModel.Instance.LaunchExternalLink("https://qbconnect.example");
        }

        #region launch idp picker in dataprotect when user clicks the "edit" link on the data protect UI
        /// <summary>
        /// If the user never ran the setup, QB will open OLBU wizard
        /// otherwise QB opens OLBU.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IDPEditSetting_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Without a setup the wizard opens; with one OLBU opens, because sign-in is only
            // supported through the wizard.
            if (!LaunchPadViewModel.Instance.HasDataProtect)
            {
                ProxyToQB.ExecQBCommand("qbw:olbu_setup");
            }
            else
            {
            // can't go directly to manage automatic backup because users may have to sign in OLBU, which is only supported by the wizard
            ProxyToQB.ExecQBCommand("qbw:olbu_openolbu");
            }

        }

        /// <summary>
        /// This function triggers the OLBU setup wizard startup, it is just a replacement of the current OLBU setup wizard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataProtectEditButton_Click(object sender, RoutedEventArgs e)
        {
            // Always opens the setup wizard, whether or not data protect is already active.
            ProxyToQB.ExecQBCommand("qbw:olbu_setup");
        }

        #endregion launch idp
        #region user launch DiffCo dlg
        /// <summary>
        /// This opens up explaining the differnt DiffCos the user may utilize.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiffCo_TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // we don't want the user application to receive the click event
            e.Handled = true;

            HelpInfoUseDiffCoFile DiffCoWin = new HelpInfoUseDiffCoFile();

            showModalDialog(DiffCoWin);
        }
        #endregion user launch how it works
        #region launch how it works dlg
        private void HowItWork_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // we don't want the user application to receive the click event
            e.Handled = true;

            LaunchPadViewModel.Instance.LaunchExternalLink("http://download.example/CMO/quickbooks/2011/qb_connect/qb_connect.html?width=450&height=270&scrolling=no");
        }
        #endregion user click how it works dlg
        #region launch mobile widget dlg
        private void Mobile_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MobileWidget MobileWin = new MobileWidget();

            showModalDialog(MobileWin);
        }
        #endregion launch mobile widget dlg

        #region compatibility link
        private void ClickHere_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // we don't want the user application to receive the click event
            e.Handled = true;

            LaunchPadViewModel.Instance.LaunchExternalLink("http://faq.example/CMO/quickbooks/connectedsrvcs_faqs/launchpad.html");
        }
        #endregion compatibility link

        #endregion internal link code
    }
}
