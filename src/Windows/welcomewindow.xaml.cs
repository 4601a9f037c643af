/*
 * Welcome dialog. Continue sets a true result, which closes a window shown with ShowDialog; the
 * close button sets false. Remind-me-later closes without setting a result, so ShowDialog returns
 * false in that case too.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace QBAppLaunchPad.Windows
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class WelcomeWindow : Window
    {
     
        public WelcomeWindow()
        {
            InitializeComponent();
        }

        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void closeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
            Close();
        }

       

        private void ReminderMeLater_MouseDown(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

       
    }
}
