/*
 * Prompts the user with three choices (continue, no thanks, remind me later) and records the one
 * taken in ButtonSelected, which the caller reads after ShowDialog returns. Each choice handler
 * stores the choice, sets DialogResult, sends a tracking event through the shared
 * LaunchPadViewModel and closes. NewAppFoundWindow_Closing turns a close with no recorded choice
 * into a tracked close treated as remind-me. Window_Loaded sets the title, clears the native
 * system-menu style bit and fills the activation text from view-model data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Automation;

using QBAppLaunchPad.ViewModel;


namespace QBAppLaunchPad.Windows
{
    public partial class NewAppMessageBox : Window
    {
        /// <summary>
        /// kNone is the value until a choice handler or the closing handler replaces it.
        /// </summary>
        public enum ButtonSelectedType
        {
            kContinue,
            kNoThanks,
            kReminderMe,
			kNone
        }

        /// <summary>
        /// Once NewAppFoundWindow_Closing has run, this is never kNone, because that handler
        /// replaces kNone with kReminderMe.
        /// </summary>
        private ButtonSelectedType _buttonSelected = ButtonSelectedType.kNone;
        private string _msgTitle = "Manage Apps and Services";

        #region Constructors
        public NewAppMessageBox()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public ButtonSelectedType ButtonSelected
        {
            get { return _buttonSelected; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Picks plural wording when the view model reports more than one app, so a count of 0 or 1
        /// gets singular wording. The time suffix is appended only when TestType is 1. For example,
        /// a count of 3, TestType 1 and an estimate of 5 give "Let's activate them now! (It takes
        /// less than 5 minutes)".
        /// </summary>
        private string getActivateText()
        {
            int iCount = LaunchPadViewModel.Instance.getNumOfAppsInFirstBundle();
            string txt;
            if (iCount > 1)
                txt = "Let's activate them now!";
            else
                txt = "Let's activate it now!";

            if (LaunchPadViewModel.Instance.TestType == 1)
            {
                return txt + " (It takes less than " +
                    LaunchPadViewModel.Instance.EstimateTimeToActivateApps.ToString() + " minutes)";
            }
            return txt;
        }

        #region Events
        /// <summary>
        /// Leaves _buttonSelected at kNone, so the closing handler tracks a plain close and records
        /// kReminderMe.
        /// </summary>
        private void Cancel_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        /// <summary>
        /// The choice must be stored before DialogResult is set. On a modal dialog, setting
        /// DialogResult starts closing, and the closing handler would otherwise see kNone, track a
        /// close and overwrite the choice with kReminderMe.
        /// </summary>
        private void ContinueButton_Click( object sender, RoutedEventArgs e )
        {
            _buttonSelected = ButtonSelectedType.kContinue;
            this.DialogResult = true;
            e.Handled = true;
            LaunchPadViewModel.Instance.DoTracking("AutoDetectContinue");
            this.Close();
        }

        /// <summary>
        /// Follows the same order as ContinueButton_Click, so the choice is stored before closing
        /// begins.
        /// </summary>
        private void NoThanksButton_Click( object sender, RoutedEventArgs e )
        {
            _buttonSelected = ButtonSelectedType.kNoThanks;
            this.DialogResult = true;
            e.Handled = true;
            LaunchPadViewModel.Instance.DoTracking("AutoDetectNoThanks");
            this.Close();
        }

        /// <summary>
        /// Follows the same order as ContinueButton_Click, so the choice is stored before closing
        /// begins.
        /// </summary>
        private void ReminderMe_Click( object sender, RoutedEventArgs e )
        {
            _buttonSelected = ButtonSelectedType.kReminderMe;
            this.DialogResult = true;
            e.Handled = true;
            LaunchPadViewModel.Instance.DoTracking("AutoDetectRemindLater");
            this.Close();
        }

        /// <summary>
        /// Handled stops the press from reaching the window's drag handler. The help window is
        /// owned by this dialog and blocks until closed.
        /// </summary>
        private void Run_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            HelpInfoSyncLearnMore helpInfoSyncLearnMore = new HelpInfoSyncLearnMore();
            helpInfoSyncLearnMore.Owner = this;
            helpInfoSyncLearnMore.ShowDialog();
        }

        /// <summary>
        /// In the Win32 API, GWL_STYLE selects the window style word and WS_SYSMENU is the bit that
        /// gives the title bar its system menu and caption buttons.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        private void Window_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = _msgTitle;
            // The native handle exists by Loaded, so the handle read here is usable.
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Read-modify-write keeps every other style bit and clears only WS_SYSMENU.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

            // set the activate text
            _activiteTextBlock.Text = getActivateText();
        }

        private void LearnMoreMsg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            LaunchPadViewModel.Instance.LaunchExternalLink("http://www.vendor.example/product/support/monthly_plan_financial_software.jsp");
        }

        /// <summary>
        /// Runs on every close path, including the Close calls in the choice handlers, so only a
        /// choice still at kNone is counted as a window close.
        /// </summary>
        private void NewAppFoundWindow_Closing(object sender, CancelEventArgs e)
        {
            if (ButtonSelected == ButtonSelectedType.kNone)
            {
                LaunchPadViewModel.Instance.DoTracking("AutoDetectCloseWindow");
                _buttonSelected = ButtonSelectedType.kReminderMe;
            }
        }

        #endregion
    }
}
