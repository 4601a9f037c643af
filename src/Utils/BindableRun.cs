/*
 * A Run whose Text follows the BoundText dependency property, so the run's text can be set through
 * data binding. Every change to BoundText is copied into the inherited Text.
 */
using System.Windows;
using System.Windows.Documents;

namespace QBAppLaunchPad.Utils
{
    public class BindableRun : Run
    {
        public static readonly DependencyProperty BoundTextProperty =
            DependencyProperty.Register("BoundText", typeof(string), typeof(BindableRun),
            new PropertyMetadata(new PropertyChangedCallback(onBoundTextChanged)));

        /// <summary>
        /// The cast to Run holds because the property is registered only on BindableRun.
        /// </summary>
        private static void onBoundTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Fires every time BoundText changes.
            ((Run)d).Text = (string)e.NewValue;
        }

        /// <summary>
        /// Bindings set the value through the property system, so this wrapper only serves code
        /// access.
        /// </summary>
        public string BoundText
        {
            get { return (string)GetValue(BoundTextProperty); }
            set { SetValue(BoundTextProperty, value); }
        }
    }
}
