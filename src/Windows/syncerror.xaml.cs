/*
 * Dialog that reports a sync failure for one application item. Retry runs the view model's
 * RetrySyncCommand with that item and closes; the help link asks the host program to open its sync
 * status view.
 */
using System.Windows;
using QBAppLaunchPad.Utils;
using QBAppLaunchPad.ViewModel;

namespace QBAppLaunchPad.Windows
{
    /// <summary>
    /// Interaction logic for SyncError.xaml
    /// </summary>
    public partial class SyncError : Window
    {

        /// <summary>
        /// The item passed to the constructor, handed unchanged to RetrySyncCommand.
        /// </summary>
        private ApplicationItem _AssociatedItem;

        public SyncError(ApplicationItem item)
        {
            _AssociatedItem = item;
            InitializeComponent();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonRetry_Click(object sender, RoutedEventArgs e)
        {
            LaunchPadViewModel.Instance.RetrySyncCommand.Execute(_AssociatedItem);
            Close();
        }

        private void HyperlinkHelp_Click(object sender, RoutedEventArgs e)
        {
            ProxyToQB.ExecQBCommand("qbw:syncmgr_shortcut?CmdType=SyncStatus");
            // Marked handled so the click goes no further.
            e.Handled = true;
        }

    }
}
