/*
 * Modal window shown before app activation. It logs its opening, fills its message when it loads,
 * and reports through ContinueSelected whether the user chose to activate. A close without that
 * choice is logged as a window close.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows;
using QBAppLaunchPad.ViewModel;
using System.ComponentModel;
using System.Windows.Controls;

namespace QBAppLaunchPad.Windows
{
    /// <summary>
    /// Interaction logic for PreActivationWindow.xaml
    /// </summary>
    public partial class PreActivationWindow : Window
    {
        private bool _continueSelected = false;
        public bool ContinueSelected
        {
            get { return _continueSelected; }
            set { _continueSelected = value; }
        }
        
        public PreActivationWindow()
        {
            this.InitializeComponent();
            LaunchPadViewModel.Instance.DoTracking("PreActivationWindowOpen");
            // The message is built when the window loads, so it reads the view model at that
            // moment rather than at construction.
            this.Loaded += new RoutedEventHandler(PreActivationWindow_Loaded);
        }

        void PreActivationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _activateTextBlock.Text = getActivateText();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // If we get to here and the user didn't choose to continue, they must have clicked the X.
            if (!ContinueSelected)
                LaunchPadViewModel.Instance.DoTracking("PreActivationWindowClose");
        }

        private void ActivateAppsButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Set before DialogResult closes the window, so Window_Closing sees the choice and
            // skips the close-tracking event.
            _continueSelected = true;
            this.DialogResult = true; // This will close the dialog
            e.Handled = true;
            LaunchPadViewModel.Instance.DoTracking("PreActivationWindowContinue");
        }

        public string getActivateText()
        {
            // {0} receives either the time sentence or nothing. TestType 1 with an estimate of 5
            // gives "You have new apps to activate! Got 5 minutes? Let’s set you up!". Any other
            // TestType drops the placeholder.
            string txt = "You have new apps to activate! {0}Let’s set you up!";
            string estimateTimeMessage = "";
            if (LaunchPadViewModel.Instance.TestType == 1)
                estimateTimeMessage = string.Format("Got {0} minutes? ", LaunchPadViewModel.Instance.EstimateTimeToActivateApps.ToString());
            return string.Format(txt, estimateTimeMessage);

        }

    }
}
