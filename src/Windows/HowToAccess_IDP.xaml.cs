/*
 * Help window that only loads its XAML, closes from its close handler and can be dragged from a
 * left-button press that reaches the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QBAppLaunchPad.Windows
{
    public partial class HowToAccess_IDP : Window
    {
        #region Constructors
        public HowToAccess_IDP()
        {
            InitializeComponent();
        }
        #endregion
        #region Methods

        private void closeButton_MouseDown( object sender, MouseButtonEventArgs e )
        {
            this.Close();
        }
        /// <summary>
        /// DragMove moves the whole window while the left button stays down.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #endregion
    }
}
