/*
 * Runs a looping step animation that moves SlidingCanvas 12 units right on each of three 300 ms
 * timer ticks, then snaps it back to its starting left position on the fourth tick. Start and Stop
 * drive the DispatcherTimer, and HandleVisibleChanged ties them to the control's visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace QBAppLaunchPad.Windows
{
    public partial class DotLineAninationControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Tick counter within one cycle, from 0 to 3.
        /// </summary>
        private int i;
        private double startPos;
        private DispatcherTimer timer;

        #endregion
        #region Constructors

        public DotLineAninationControl()
        {
            InitializeComponent();

            i = 0;
            // Read once from the Canvas.Left set in XAML. If none is set, GetLeft returns NaN, and
            // NaN + 12 stays NaN.
            startPos = Canvas.GetLeft(this.SlidingCanvas);

            // Create the timer and handler
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(300);
            timer.Tick += timer_Tick;
        }

        #endregion
        #region Methods
        #region Public

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }
        #endregion
        #region Events
        private void timer_Tick(object sender, EventArgs e)
        {
            // Update the status of the slider control
            i++;
            // Ticks 1 to 3 move the canvas to startPos+12, +24 and +36. Tick 4 resets i to 0 and
            // the position to startPos.
            if (i < 4)
                Canvas.SetLeft(this.SlidingCanvas, Canvas.GetLeft(SlidingCanvas) + 12);
            else
            {
                i = 0;
                Canvas.SetLeft(SlidingCanvas, startPos);
            }
            return;
        }
        #endregion
        /// <summary>
        /// Called when the visibility of the user control changes, so we can turn the spinner on and off
        /// </summary>
        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The new visibility arrives as a boxed bool: true starts the timer, false stops it.
            bool newValue = (bool)e.NewValue;
            if (newValue)
                this.Start();
            else
                this.Stop();
        }
        #endregion
    }
}
