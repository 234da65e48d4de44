using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for LoaderIcon.xaml
    /// </summary>
    public partial class LoaderIcon : UserControl
    {
        #region Public constructors

        public LoaderIcon()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Represents the pie width and height in pixels of the loader
        /// </summary>
        public static readonly DependencyProperty WidthHeightProperty = DependencyProperty
            .Register(nameof(WidthHeight), typeof(double), typeof(LoaderIcon), new UIPropertyMetadata(0.0));

        /// <summary>
        /// Represents the animation time of the loader circle
        /// </summary>
        public static readonly DependencyProperty RotateDurationProperty = DependencyProperty
            .Register(
                nameof(RotateDuration), 
                typeof(Duration), 
                typeof(LoaderIcon), 
                new UIPropertyMetadata(new Duration(System.TimeSpan.FromMilliseconds(1500))));

        /// <summary>
        /// Represents whether or not the circle has a clockwise animation
        /// </summary>
        public static readonly DependencyProperty IsClockwiseProperty = DependencyProperty.Register(
            nameof(IsClockwise),
            typeof(bool),
            typeof(LoaderIcon),
            new FrameworkPropertyMetadata(true, OnIsClockwiseChanged));

        /// <summary>
        /// Represents the pie width and height in pixels of the loader
        /// </summary>
        public double WidthHeight
        {
            get { return (double)GetValue(WidthHeightProperty); }
            set { SetValue(WidthHeightProperty, value); }
        }

        /// <summary>
        /// Represents the animation time of the loader circle
        /// </summary>
        public Duration RotateDuration
        {
            get { return (Duration)GetValue(RotateDurationProperty); }
            set { SetValue(RotateDurationProperty, value); }
        }

        /// <summary>
        /// Represents whether or not the circle has a clockwise animation
        /// </summary>
        public bool IsClockwise
        {
            get { return (bool)GetValue(IsClockwiseProperty); }
            set { SetValue(IsClockwiseProperty, value); }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Static callback for IsClockwise changes. It ignores senders that are not a LoaderIcon
        /// and passes the unboxed values to the instance.
        /// </summary>
        private static void OnIsClockwiseChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as LoaderIcon;
            if(control != null)
            {
                bool newValue = (bool)e.NewValue;
                bool oldValue = (bool)e.OldValue;
                control.OnIsClockwiseChanged(newValue, oldValue);
            }
        }

        #endregion

        #region Private Methods

        private void OnIsClockwiseChanged(bool newValue, bool oldValue)
        {
            // Restarts the storyboard in the new direction only while visible; a hidden icon stays
            // stopped.
            ManageAnimation(IsVisible, newValue);
        }

        /// <summary>
        /// Both resource keys must map to a Storyboard, or the null from the cast throws. Begin is
        /// controllable, so the later Stop and Remove on this same object take effect.
        /// SnapshotAndReplace hands off from whichever rotation is running.
        /// </summary>
        private void ManageAnimation(bool isVisible, bool isClockwise)
        {
            // Either direction may be running, so both are stopped and removed, releasing their
            // clocks while hidden.
            if(!isVisible)
            {
                (Resources[ClockwiseKey] as Storyboard).Stop(this);
                (Resources[CounterClockwiseKey] as Storyboard).Stop(this);

                (Resources[ClockwiseKey] as Storyboard).Remove(this);
                (Resources[CounterClockwiseKey] as Storyboard).Remove(this);
            }
            else
            {
                (Resources[isClockwise ? ClockwiseKey : CounterClockwiseKey] as Storyboard)
                    .Begin(this, HandoffBehavior.SnapshotAndReplace, true);
            }
        }

        private void icon_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null or non-bool new value counts as hidden.
            ManageAnimation((e.NewValue as bool?) ?? false, IsClockwise);
        }

        #endregion
    }
}
