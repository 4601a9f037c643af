/*
 * Help window that loads its XAML, closes from its close handler, and can be dragged by the
 * window. One text element opens an external link through the shared view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


using QBAppLaunchPad.ViewModel;

namespace QBAppLaunchPad.Windows
{
    public partial class HowToAccess_QBC : Window
    {
        #region Constructors
        public HowToAccess_QBC()
        {
            InitializeComponent();
        }
        #endregion
        #region Methods

        private void closeButton_MouseDown( object sender, MouseButtonEventArgs e )
        {
            this.Close();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion

        /// <summary>
        /// Handled stops the press from bubbling up to Window_MouseLeftButtonDown, which would
        /// otherwise start a drag as the link opens.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            LaunchPadViewModel.Instance.LaunchExternalLink("https://connect.vendor.example");
        }
    }
}
