/*
 * Shows a spinner of nine dots arranged on a circle, rotating them and updating a percentage label
 * while the control is visible. The dots are placed once the control has loaded, from the panel
 * size and the dot size. A 125 ms timer runs while the control is visible and stops when it is
 * hidden or unloaded. On each tick the rotation advances and elapsed time accumulates, and the
 * percentage is derived from that time using TimePerPercent. Start attaches the tick handler and
 * Stop detaches it, so calls must alternate; a second Start without a Stop would attach the
 * handler twice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace QBAppLaunchPad.Windows
{
    public partial class CircularProgressBar : UserControl
    {
        /// <summary>
        /// Created in the constructor on this control's dispatcher, so its ticks run on the UI
        /// thread and can change elements directly.
        /// </summary>
        private readonly DispatcherTimer animationTimer;
        /// <summary>
        /// Milliseconds of elapsed time per one percent; a value of zero or less turns off label
        /// updates entirely.
        /// </summary>
        private int timePerPercent;
        /// <summary>
        /// Milliseconds accumulated across ticks, growing by 125 each tick; it is reset only when
        /// Loop is on and the count passes 100.
        /// </summary>
        private int TotalTime;
        private bool loop;

        public bool Loop
        {
            get { return loop; }
            set
            {
                loop = value;
            }
        }

        /// <summary>
        /// Write-only; SetPosition reads _mainPanel.Width to compute the circle radius, so this
        /// must be set before the control loads.
        /// </summary>
        public int CtrSize
        {
            set
            {
                _mainPanel.Width = value;
                _mainPanel.Height = value;
            }
        }

        /// <summary>
        /// SetPosition takes the radius from C0.Width for every dot, so all nine dots get the same
        /// size here.
        /// </summary>
        public int DotSize
        {
            set
            {
            	C0.Width =value;
                C0.Height = value;
                C1.Width = value;
                C1.Height = value;
                C2.Width = value;
                C2.Height = value;
                C3.Width = value;
                C3.Height = value;
                C4.Width = value;
                C4.Height = value;
                C5.Width = value;
                C5.Height = value;
                C6.Width = value;
                C6.Height = value;
                C7.Width = value;
                C7.Height = value;
                C8.Width = value;
                C8.Height = value;     
            }
        }

        /// <summary>
        /// Starts at 1, so the label first changes when TotalTime / timePerPercent reaches 2; with
        /// TimePerPercent 250 that is after 4 ticks (500 ms).
        /// </summary>
        private int percent=1;
        public CircularProgressBar()
        {
            InitializeComponent();
            // The 125 ms interval must match the 125 added to TotalTime per tick, or the
            // percentage will drift from real time.
            animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher) { Interval = new TimeSpan(0, 0, 0, 0, 125) };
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
        private void HandleAnimationTick(object sender, EventArgs e)
		{
            // 36 degrees per tick completes a turn in 10 ticks (1.25 s) and matches the 2π/10
            // spacing of the dots, so each tick moves the ring by one dot slot.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36.0) % 360;
            TotalTime = TotalTime + 125;
            // Integer division, so the label only changes when elapsed time crosses a whole
            // percent above the current value.
            if (timePerPercent > 0 && TotalTime / timePerPercent > percent)
            {
                percent = TotalTime / timePerPercent;
                // Past 100 without Loop, percent keeps rising but the label stays at the last
                // value of 100 or less.
                if (percent <= 100)
                {
                    Percentage.Content = percent + " %";
                }
                else if(loop)
                {
                    // Resets both counters so counting restarts; the next update comes when
                    // TotalTime / timePerPercent exceeds 0.
                    percent = 0;
                    TotalTime = 0;
                    Percentage.Content = percent + " %";
                }
            }
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            
            // Offset π places C0 at top centre, since sin π is 0 and cos π is -1. Each later dot
            // moves 36° further along the circle; nine dots in ten slots leave one slot empty.
            SetPosition(C0, Math.PI, 0, 2 * Math.PI / 10.0);
            SetPosition(C1, Math.PI, 1, 2 * Math.PI / 10.0);
            SetPosition(C2, Math.PI, 2, 2 * Math.PI / 10.0);
            SetPosition(C3, Math.PI, 3, 2 * Math.PI / 10.0);
            SetPosition(C4, Math.PI, 4, 2 * Math.PI / 10.0);
            SetPosition(C5, Math.PI, 5, 2 * Math.PI / 10.0);
            SetPosition(C6, Math.PI, 6, 2 * Math.PI / 10.0);
            SetPosition(C7, Math.PI, 7, 2 * Math.PI / 10.0);
            SetPosition(C8, Math.PI, 8, 2 * Math.PI / 10.0);
        }
        private void SetPosition(Ellipse ellipse, double offset, double posOffSet, double step)
		{
            // Canvas.Left and Top position a dot's top-left corner, so the radius is (panel − dot)
            // / 2 to keep dots inside. With a panel of 60 and a dot of 10, the radius is 25 and C0
            // sits at left 25, top 0.
            double radius = ((_mainPanel.Width - C0.Width) / 2);
            ellipse.SetValue(Canvas.LeftProperty, radius + Math.Sin(offset + posOffSet * step) * (radius));
            ellipse.SetValue(Canvas.TopProperty, radius + Math.Cos(offset + posOffSet * step) * (radius));
		}

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// Starting again does not reset TotalTime or percent, so a shown-again spinner resumes
        /// counting where it left off.
        /// </summary>
        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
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
