// Stand-in for the maker's Common.UI library, which can't be had: only the members Birds' Score calls.
using System.Windows;
using System.Windows.Controls;

namespace Common.UI.Controls
{
    /// <summary>
    /// A text box whose <see cref="RealText"/> carries the text the user typed.
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
        /// <summary>
        /// Identifies the RealText dependency property; it binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty RealTextProperty =
            DependencyProperty.Register("RealText", typeof(string), typeof(WatermarkTextBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRealTextChanged));

        /// <summary>
        /// Gets or sets the text the user typed.
        /// </summary>
        public string RealText
        {
            get { return (string)GetValue(RealTextProperty); }
            set { SetValue(RealTextProperty, value); }
        }

        /// <summary>
        /// Copies the typed text into <see cref="RealText"/>.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            SetCurrentValue(RealTextProperty, Text);
        }

        private static void OnRealTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WatermarkTextBox textBox = (WatermarkTextBox)d;
            if (textBox.Text != (string)e.NewValue)
            {
                textBox.Text = (string)e.NewValue;
            }
        }
    }
}
