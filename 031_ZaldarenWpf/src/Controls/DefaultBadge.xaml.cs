/*
 * Code-behind that loads its markup and adds one boolean dependency property, UseWhiteBackground,
 * defaulting to false, for that markup or its styles to read.
 */
using System.Windows;

namespace Zaldaren.Wpf.Controls
{
    public partial class DefaultBadge
    {
        public DefaultBadge()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty UseWhiteBackgroundProperty = DependencyProperty.Register(
            nameof(UseWhiteBackground), typeof(bool), typeof(DefaultBadge), new PropertyMetadata(false));

        public bool UseWhiteBackground
        {
            get => (bool)GetValue(UseWhiteBackgroundProperty);
            set => SetValue(UseWhiteBackgroundProperty, value);
        }
    }
}
