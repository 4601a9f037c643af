/*
 * Runs the landing page control: on construction it may send a tracking tag built from the
 * subscription date, and on load it fills in the activation message. Its handlers forward user
 * actions to the LaunchPadViewModel singleton: activating apps, signing out, opening an external
 * page, or switching company file through ProxyToQB. Most handlers record a tracking name with
 * DoTracking before acting. Unloading the control calls LaunchPadViewModel.Cleanup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Controls.Primitives;
using System.Web;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using QBAppLaunchPad.Utils;
using QBAppLaunchPad.ViewModel;
using DevDefined.OAuth.Consumer;

namespace QBAppLaunchPad.Windows
{
    public partial class LaunchPadAppsUserControl : UserControl
    {
        public LaunchPadAppsUserControl()
        {
            InitializeComponent();
            // The subscription start date goes into the tracking tag. The tag is sent only when the
            // date is non-empty, and it ends with a trailing underscore.
            String subscriptionDate = ViewModel.LaunchPadViewModel.Instance.GetSubScriptionDate(ViewModel.LaunchPadViewModel.Instance.SubApp);
            // If BundleRealm is null, string concatenation treats it as empty, giving
            // "ShowLandingPage_<date>__".
            string bundleRealm = ViewModel.LaunchPadViewModel.Instance.BundleRealm;
            if (!String.IsNullOrEmpty(subscriptionDate))
            {
                String tracktag = "ShowLandingPage_" + subscriptionDate + "_" + bundleRealm + "_";
                ViewModel.LaunchPadViewModel.Instance.DoTracking(tracktag);
            }
            // The activation text is built at load time, so it reflects TestType and the estimate
            // as they stand then.
            this.Loaded += LaunchPadAppsUserControl_Loaded;
        }

        void LaunchPadAppsUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _activateTextBlock.Text = getActivateText();
        }

        private void ActivateAppsButton_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Executes the command without checking CanExecute first.
            ViewModel.LaunchPadViewModel.Instance.ActivateAppsCommand.Execute(null);
        }

        private void OpenApp_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Tracking runs first, then the landing page is closed and the view model cleaned up, and
        /// only after that is the restore command sent.
        /// </summary>
        private void ChooseCompanyFile_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ViewModel.LaunchPadViewModel.Instance.DoTracking("ChooseDifferentCompanyFile");
            ProxyToQB.CloseLandingPage(ViewModel.LaunchPadViewModel.Instance.WpfWindow);
            ViewModel.LaunchPadViewModel.Cleanup();
            ProxyToQB.ExecQBCommand("qbw:restore_wizard");
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Cleanup can also have run in ChooseCompanyFile_RequestNavigate before this control
            // unloads.
            ViewModel.LaunchPadViewModel.Cleanup();
        }

        private void LaunchWorkplace_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel.LaunchPadViewModel.Instance.DoTracking("LnhWrkPlcFrmLndPg");
            ViewModel.LaunchPadViewModel.Instance.LaunchExternalLink("http://appcenter.intuit.com");
        }

        private void SignOut_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ViewModel.LaunchPadViewModel.Instance.DoTracking("SignInWithDiffAcct");
            ViewModel.LaunchPadViewModel.Instance.SignOut();
        }

        /// <summary>
        /// Fills the {0} placeholder with an estimate sentence only when TestType is 1; otherwise
        /// it is empty and the text reads straight on. With an estimate of 5, this gives "You have
        /// new apps to activate! It'll take around 5 minutes. Check that...".
        /// </summary>
        public string getActivateText()
        {
            string message = @"You have new apps to activate! {0}Check that you're in the right company file. When you're ready, click the button to activate your apps.";
            string estimateTimeMessage = "";
            if (QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.TestType == 1)
            {
                estimateTimeMessage = string.Format("It'll take around {0} minutes. ", QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.EstimateTimeToActivateApps.ToString());
            }
            return string.Format(message, estimateTimeMessage);
        }
    }
}
