/*
 * Grows a bar by widening the Progress element by 3 every 250 ms while the control is visible,
 * capping it at 120. From width 0 it reaches the cap after 40 ticks, or 10 seconds, and then stays
 * there. Hiding the control stops the timer but does not reset the width, so showing it again
 * resumes from the current width. Start and Stop attach and detach the tick handler, so calls must
 * alternate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace QBAppLaunchPad.Windows
{
    public partial class LaunchPadProgressBar : UserControl
    {
        private readonly DispatcherTimer animationTimer;
        private int timePerPercent;
        private bool loop;

        public bool Loop
        {
            get { return loop; }
            set
            {
                loop = value;
            }
        }

        public LaunchPadProgressBar()
        {
            InitializeComponent();
            animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher) { Interval = new TimeSpan(0, 0, 0, 0, 250) };
        }

        private void Start()
        {
            animationTimer.Tick += HandleAnimationTick;
            animationTimer.Start();
        }

        public int TimePerPercent
        {
            get { return timePerPercent; }
            set
            {
                timePerPercent = value;
            }
        }

        private void Stop()
        {
            animationTimer.Stop();
            animationTimer.Tick -= HandleAnimationTick;
        }
        private void HandleAnimationTick(object sender, EventArgs e)
        {
            // Progress.Width must be a set number; if it were Auto (NaN), NaN + 3 stays NaN and
            // the comparison with 120 is false, so the bar would never grow.
            double width = Progress.Width;
            width += 3;
            if (width > 120)
            {
                width = 120;
            }
            Progress.Width = width;
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {

        }

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue of IsVisibleChanged is a boxed bool, so the cast is always valid here.
            bool isVisible = (bool)e.NewValue;
            if (isVisible)
            {
                
                    Start();
            }
            else
            {
                Stop();
            }
        }
    }
}
