/*
 * Modal progress window that blurs and dims a parent window, centers itself over that parent and
 * blocks until closed. The first instance created registers itself in the view model's PMessage
 * slot so other code can reach and close it. closeWindow restores the parent and frees that slot.
 * Show chains the required order: construct, set text, set parent, then showWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace QBAppLaunchPad.Windows
{
    public partial class ProgressMessage : Window
    {
        private int timePerPercent;
        private string _progressText = "";
        private Window _window;

        public ProgressMessage()
        {
            InitializeComponent();
            // Claims the shared slot only when it is empty, so a second instance created while one
            // is registered is never registered.
            if (QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.PMessage == null)
            {
                QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.PMessage = this;
            }
        }

        public int TimePerPercent
        {
            get
            {
                return timePerPercent;
            }
            set
            {
                timePerPercent = value;
                circularProgress.TimePerPercent = timePerPercent;
            }
        }

        public static void Show(Window window, string text)
        {
            ProgressMessage pm = new ProgressMessage();
            pm.ProgressText = text;
            pm.ParentWindow = window;
            pm.showWindow();
        }

        /// <summary>
        /// ParentWindow must be set before this call. It restores the parent's look and, if this
        /// window holds the shared slot, frees it so a later ProgressMessage can claim it.
        /// </summary>
        public void closeWindow()
        {
            this.Close();

            _window.Effect = null;
            _window.Opacity = 1.0;

            if (QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.PMessage == this)
            {
                QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.PMessage = null;
            }
        }

        /// <summary>
        /// ParentWindow must be set first, since _window is read at once. The blur of radius 4 and
        /// the 0.5 opacity are removed by closeWindow.
        /// </summary>
        public void showWindow()
        {
            System.Windows.Media.Effects.BlurEffect blurEffect = new System.Windows.Media.Effects.BlurEffect();
            blurEffect.Radius = 4;
            _window.Effect = blurEffect;
            _window.Opacity = 0.5;

            // Centers on the parent's bounds: a parent with Top 100 and Height 600 and a window of
            // Height 200 gives Top 100 + 400/2 = 300.
            this.Top = _window.Top + (_window.Height - this.Height) / 2;
            this.Left = _window.Left + (_window.Width - this.Width) / 2;
            this.ShowDialog();

            // Runs only after the dialog has closed, because ShowDialog blocks until then.
            _window.Opacity = 1;

        }

        public void showNoBlurBKWindow()
        {
            this.Top = _window.Top + (_window.Height - this.Height) / 2;
            this.Left = _window.Left + (_window.Width - this.Width) / 2;
            this.ShowDialog();

        }

        public string ProgressText
        {
            get
            {
                return _progressText;
            }
            set
            {
                _progressText = value;
                progressMessage.Text = _progressText;
            }
        }

        public Window ParentWindow
        {
            set
            {
                _window = value;
            }
        }
    }
}
