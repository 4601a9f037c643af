/*
 * Modal prompt that offers Continue, No Thanks or Remind Me Later for newly found apps, and
 * reports the choice through ButtonSelected after it closes. Each button handler records its
 * choice, logs a tracking event through the shared view model, then closes the window. The Closing
 * handler turns any close without a recorded choice, Cancel included, into Remind Me Later. On
 * load the window removes its system menu so no close button shows, and it can be dragged from any
 * point that a link handler does not claim.
 */
using System;
using System.Windows;
using System.Windows.Input;
using QBAppLaunchPad.ViewModel;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace QBAppLaunchPad.Windows
{
    /// <summary>
    /// Interaction logic for NewAppMessageBoxBundle.xaml
    /// </summary>
    public partial class NewAppMessageBoxBundle : Window
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        /// <summary>
        /// Win32 index of the window style value, and the style bit that carries the system menu
        /// and close button.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// kNone means no button has recorded a choice yet, and the Closing handler relies on that.
        /// </summary>
        private NewAppMessageBox.ButtonSelectedType _buttonSelected = NewAppMessageBox.ButtonSelectedType.kNone;
        private string _msgTitle = "";

        public NewAppMessageBoxBundle()
        {
            this.InitializeComponent();
        }

        public NewAppMessageBox.ButtonSelectedType ButtonSelected
        {
            get
            {
                return _buttonSelected;
            }
        }

        private string getActivateText()
        {
            // One app gives "Let's activate it now!" and two or more give the plural. When
            // TestType is 1 the estimate is appended, so 5 gives "... (It takes less than 5
            // minutes)".
            int numApps = LaunchPadViewModel.Instance.getNumOfAppsInFirstBundle();
            string txt = numApps > 1 ? "Let's activate them now!" : "Let's activate it now!";
            if (LaunchPadViewModel.Instance.TestType == 1)
                return txt + " (It takes less than " + LaunchPadViewModel.Instance.EstimateTimeToActivateApps.ToString() + " minutes)";
            return txt;
        }

        private void Cancel_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Leaves the selection at kNone, so the Closing handler records it as Remind Me Later
            // and logs a window-close event.
            this.DialogResult = false;
            this.Close();
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            // The choice is recorded before closing so the Closing handler sees it and does not
            // replace it with kReminderMe.
            _buttonSelected = NewAppMessageBox.ButtonSelectedType.kContinue;
            this.DialogResult = true;
            e.Handled = true;
            LaunchPadViewModel.Instance.DoTracking("AutoDetectContinue");
            this.Close();
        }

        private void NoThanksButton_Click(object sender, RoutedEventArgs e)
        {
            _buttonSelected = NewAppMessageBox.ButtonSelectedType.kNoThanks;
            this.DialogResult = true;
            e.Handled = true;
            LaunchPadViewModel.Instance.DoTracking("AutoDetectNoThanks");
            this.Close();
        }

        private void ReminderMe_Click(object sender, RoutedEventArgs e)
        {
            _buttonSelected = NewAppMessageBox.ButtonSelectedType.kReminderMe;
            this.DialogResult = true;
            e.Handled = true;
            LaunchPadViewModel.Instance.DoTracking("AutoDetectRemindLater");
            this.Close();
        }

        private void Run_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the click handled keeps it from bubbling up to the window's drag handler.
            // The help window is owned by this one and shown modally over it.
            e.Handled = true;
            var helpInfo = new HelpInfoSyncLearnMore();
            helpInfo.Owner = this;
            helpInfo.ShowDialog();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the borderless prompt by pressing anywhere on it that no inner
            // handler has claimed.
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Set the window's title
            this.Title = _msgTitle;

            // Get the window handle
            var wndHelper = new System.Windows.Interop.WindowInteropHelper(this);
            var hwnd = wndHelper.Handle;

            // Change the window style to not show a close button
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        private void LearnMoreMsg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handled for the same reason as the help link, so the click opens the page without
            // starting a drag.
            e.Handled = true;
            LaunchPadViewModel.Instance.LaunchExternalLink("http://support.example/product/support/monthly_plan_financial_software.jsp");
        }

        private void NewAppFoundWindow_Closing(object sender, CancelEventArgs e)
        {
            // If the user closes the window instead of using the buttons, set the selection to remind me later
            if (ButtonSelected == NewAppMessageBox.ButtonSelectedType.kNone)
            {
                // Reached after Cancel or any other close that skipped the three buttons. Such a
                // close is tracked apart from an explicit Remind Me Later click, though both end
                // as kReminderMe.
                LaunchPadViewModel.Instance.DoTracking("AutoDetectCloseWindow");
                _buttonSelected = NewAppMessageBox.ButtonSelectedType.kReminderMe;
            }
        }
    }
}
