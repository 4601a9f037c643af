/*
 * Small modal window opened from the launch pad: its text links pass external addresses to the
 * shared view model's LaunchExternalLink, its close control closes it, and pressing the left
 * button anywhere else on it lets the user drag it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace QBAppLaunchPad.Windows
{
    public partial class MobileWidget : Window
    {
        public MobileWidget()
        {
            InitializeComponent();
        }

        private void Download_TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // we don't want the user application to receive the click event
            e.Handled = true;

            ViewModel.LaunchPadViewModel.Instance.LaunchExternalLink("http://itunes.apple.com/us/app/quickbooks-connect/id393232373?mt=8");
        }

        private void Instr_TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void Device_TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void BB_TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // we don't want the user application to receive the click event
            e.Handled = true;

            ViewModel.LaunchPadViewModel.Instance.LaunchExternalLink("https://mobile.example/qb/m/bb");
        }

        /// <summary>
        /// Closes on a press of any mouse button, not only the left one, because it handles
        /// MouseDown.
        /// </summary>
        private void closeButton_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// DragMove requires the left button to be down, which holds here because this runs on a
        /// left-button press.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

    }
}
