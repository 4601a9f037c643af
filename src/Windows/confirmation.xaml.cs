/*
 * Runs a draggable confirmation dialog that records the user's choice in Action and, for Restore
 * and Continue, writes a new CurrentState into the shared LaunchPadViewModel before closing.
 * Cancel sets DialogResult to false and Continue sets it to true. Two link handlers build an
 * OAuth-signed URL from keys held by the view model and open it through LaunchExternalLink,
 * showing the exception message if that fails. On load, the window registers itself with the view
 * model and shows an "Authorizing ..." progress message parented to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QBAppLaunchPad.Utils;
using DevDefined.OAuth.Consumer;

namespace QBAppLaunchPad.Windows
{
    public partial class Confirmation : Window
    {
        public enum ConfirmationAction
        {
            kRestore,
            kCancel,
            kContinue,
            kClosed
        }

        /// <summary>
        /// Defaults to kClosed, so closing the window without using any button reports that value.
        /// </summary>
        private ConfirmationAction _action = ConfirmationAction.kClosed;

        public Confirmation()
        {
            InitializeComponent();
        }
        public ConfirmationAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Restore sets no DialogResult; callers tell it apart through Action and the view model's
        /// state.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _action = ConfirmationAction.kRestore;
            
            ViewModel.LaunchPadViewModel.Instance.CurrentState = ViewModel.LaunchPadViewModel.LaunchPadState.kConfirmedOtherCompanyFile;
            Close();
        }

        private void Cancel_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            _action = ConfirmationAction.kCancel;
            // DialogResult can only be set on a window opened with ShowDialog; WPF throws
            // InvalidOperationException otherwise.
            this.DialogResult = false;
            Close();
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            _action = ConfirmationAction.kContinue;
            this.DialogResult = true;
            ViewModel.LaunchPadViewModel.Instance.CurrentState = ViewModel.LaunchPadViewModel.LaunchPadState.kConfirmedContinue;
            Close();
        }

        private void Run_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the event handled stops it bubbling up to Window_MouseLeftButtonDown, which
            // would otherwise start DragMove on a link click.
            e.Handled = true;
            try
            {
                var url = IPPOAuthUtils.GenerateUrlwithOAuth(ViewModel.LaunchPadViewModel.Instance.IDPKeys, "https://workplace.example/Home/MyApps");
                ViewModel.LaunchPadViewModel.Instance.LaunchExternalLink(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Term_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            try
            {
                // Uses LpLoginKeys and the view model's LoginUrl, whereas the other link signs
                // with IDPKeys.
                var url = IPPOAuthUtils.GenerateUrlwithOAuth(ViewModel.LaunchPadViewModel.Instance.LpLoginKeys, ViewModel.LaunchPadViewModel.Instance.LoginUrl);
                ViewModel.LaunchPadViewModel.Instance.LaunchExternalLink(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which holds because it runs from a
            // left-button-down handler.
            this.DragMove();
        }

        private void ConfirmationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the view model a reference to this window, so code outside the dialog can
            // reach it.
            ViewModel.LaunchPadViewModel.Instance.ConfirmationWindow = this;
            ProgressMessage pm = new ProgressMessage();
            pm.ParentWindow = this;
            pm.ProgressText = "Authorizing ...";
            pm.showWindow();
        }
    }
}
