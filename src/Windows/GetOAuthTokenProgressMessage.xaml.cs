/*
 * Modal progress window whose text can be changed while it is shown. The first instance created
 * registers itself on the shared view model's OAuthPMessage so other code can reach it.
 * closeWindow marks the close as made by code and clears that registration.
 */
using System.Windows;
using QBAppLaunchPad.ViewModel;

namespace QBAppLaunchPad.Windows
{
    public partial class GetOAuthTokenProgressMessage : Window
    {
        private string _progressText = "";
        /// <summary>
        /// Stays true unless closeWindow runs, so a close by any other route counts as made by the
        /// user.
        /// </summary>
        private bool _closedByUser = true;

        public GetOAuthTokenProgressMessage()
        {
            this.InitializeComponent();
            // Only the first window registers. A second one built while another is registered
            // cannot be reached through OAuthPMessage.
            if (LaunchPadViewModel.Instance.OAuthPMessage == null)
            {
                LaunchPadViewModel.Instance.OAuthPMessage = this;
            }
        }

        public bool ClosedByUser
        {
            get { return _closedByUser; }
        }

        public void closeWindow()
        {
            // Set before Close so that anything reacting to the close already sees ClosedByUser as
            // false.
            _closedByUser = false;
            this.Close();
            // Unregistered after closing so a new window can register next time. A later window
            // that never registered leaves the open one registered.
            if (LaunchPadViewModel.Instance.OAuthPMessage == this)
            {
                LaunchPadViewModel.Instance.OAuthPMessage = null;
            }
        }

        public void showWindow() {

            // Blocks the caller until the window closes.
            ShowDialog();
        }

        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                _progressText = value;
                // Writes the text straight into the displayed TextBlock, so the setter has to run
                // on the window's UI thread.
                progressMessage.Text = _progressText;
            }
        }
    }
}
