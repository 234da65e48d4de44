/*
 * Code-behind for a user control that exposes four dependency properties, a ButtonType and three
 * brushes, which callers can set or bind in XAML; the constructor only loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for VectorButton.xaml
    /// </summary>
    public partial class VectorButton : UserControl
    {
        public VectorButton()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Defaults to ButtonType.None until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty =
    DependencyProperty.Register("ButtonType", typeof(ButtonType),
        typeof(VectorButton), new UIPropertyMetadata(ButtonType.None));
        /// <summary>
        /// When unset, the background falls back to Brushes.White, while IconColor and BorderColor
        /// below fall back to Brushes.Black.
        /// </summary>
        public static readonly DependencyProperty BackColorProperty =
    DependencyProperty.Register("BackColor", typeof(Brush),
        typeof(VectorButton), new UIPropertyMetadata(Brushes.White));
        public static readonly DependencyProperty IconColorProperty =
    DependencyProperty.Register("IconColor", typeof(Brush),
        typeof(VectorButton), new UIPropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty BorderColorProperty =
            DependencyProperty.Register("BorderColor", typeof(Brush),
                typeof(VectorButton), new UIPropertyMetadata(Brushes.Black));
        /// <summary>
        /// These CLR wrappers only call GetValue and SetValue, so bindings and styles that write
        /// the dependency property directly bypass any logic added here.
        /// </summary>
        public ButtonType ButtonType
        {
            get { return (ButtonType)GetValue(ButtonTypeProperty); }
            set { SetValue(ButtonTypeProperty, value); }
        }
        public Brush BackColor
        {
            get { return (Brush)GetValue(BackColorProperty); }
            set { SetValue(BackColorProperty, value); }
        }
        public Brush IconColor
        {
            get { return (Brush)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }
        public Brush BorderColor
        {
            get { return (Brush)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
        
    }

   
}
