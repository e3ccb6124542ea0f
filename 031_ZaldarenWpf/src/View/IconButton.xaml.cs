/*
 * A Button with extra bindable properties for an icon and for the border, background and
 * foreground brushes used on mouse-over. All of them default to null. The constructor makes the
 * button its own DataContext before loading its XAML. As a result, any binding set on an
 * IconButton without an explicit source also resolves against the button rather than an inherited
 * data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zaldaren.Wpf.View
{
    public partial class IconButton : Button
    {
        /// <summary>
        /// This is typed as object, so the icon can be any content.
        /// </summary>
        public object Icon
        {
            get => GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Brush MouseOverBorderBrush
        {
            get => (Brush)GetValue(MouseOverBorderBrushProperty);
            set => SetValue(MouseOverBorderBrushProperty, value);
        }

        public Brush MouseOverBackground
        {
            get => (Brush)GetValue(MouseOverBackgroundProperty);
            set => SetValue(MouseOverBackgroundProperty, value);
        }

        public Brush MouseOverForeground
        {
            get => (Brush)GetValue(MouseOverForegroundProperty);
            set => SetValue(MouseOverForegroundProperty, value);
        }

        public IconButton()
        {
            //Bind to ourself so that the trigger works
            DataContext = this;

            // DataContext is set first, so it is already in place when the XAML bindings are
            // created.
            InitializeComponent();
        }

        /// <summary>
        /// UIPropertyMetadata is used here and PropertyMetadata for the brushes below, but each
        /// only supplies a null default.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(object), typeof(IconButton), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MouseOverBorderBrushProperty =
            DependencyProperty.Register("MouseOverBorderBrush", typeof(Brush), typeof(IconButton), new PropertyMetadata(null));

        public static readonly DependencyProperty MouseOverBackgroundProperty =
            DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(IconButton), new PropertyMetadata(null));

        public static readonly DependencyProperty MouseOverForegroundProperty =
            DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(IconButton), new PropertyMetadata(null));
    }
}
