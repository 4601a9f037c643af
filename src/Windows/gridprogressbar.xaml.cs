/*
 * Animates a busy indicator by showing one of four frames at a time and advancing to the next
 * frame every 250 ms. The timer runs while the control is visible and stops when it is hidden or
 * unloaded. Start attaches the tick handler and Stop detaches it, so calls must alternate to avoid
 * the handler running twice per tick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace QBAppLaunchPad.Windows
{
    public partial class GridProgressBar : UserControl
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

        public GridProgressBar()
        {
            InitializeComponent();
            // ContextIdle priority lets ticks wait behind higher-priority dispatcher work such as
            // input and layout, so the animation yields to real UI work.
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
            set {
                timePerPercent = value;
            }
        }

        private void Stop()
		{
			animationTimer.Stop();
			animationTimer.Tick -= HandleAnimationTick;
		}
        /// <summary>
        /// Cycles Initial → Secondary → Tertiary → Fourth → Initial, one full cycle per second.
        /// Frames are tested in that order, so if several are visible the first wins. The final
        /// else covers both Fourth and the case where no frame is visible, and in either case it
        /// shows Initial.
        /// </summary>
        private void HandleAnimationTick(object sender, EventArgs e)
		{
            if (InitialFrame.Visibility == Visibility.Visible)
            {
                InitialFrame.Visibility = Visibility.Collapsed;
                SecondaryFrame.Visibility = Visibility.Visible;
            }
            else if(SecondaryFrame.Visibility == Visibility.Visible)
            {
                TertiaryFrame.Visibility = Visibility.Visible;
                SecondaryFrame.Visibility = Visibility.Collapsed;
            }
            else if(TertiaryFrame.Visibility == Visibility.Visible)
            {
                FourthFrame.Visibility = Visibility.Visible;
                TertiaryFrame.Visibility = Visibility.Collapsed;
            }
            else
            {
                InitialFrame.Visibility = Visibility.Visible;
                FourthFrame.Visibility = Visibility.Collapsed;
            }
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
