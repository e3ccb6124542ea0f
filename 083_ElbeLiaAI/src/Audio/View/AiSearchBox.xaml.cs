/*
 * A search box control whose Text property binds two-way by default and updates its source on
 * every change, so a bound filter reacts as the user types; Clear empties Text and puts keyboard
 * focus back on SearchBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ElbeLia.AI.Audio.View
{
    public partial class AiSearchBox : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(AiSearchBox),
            new FrameworkPropertyMetadata(string.Empty)
            {
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                BindsTwoWayByDefault = true,
            });

        public AiSearchBox()
        {
            InitializeComponent();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private void Clear(object sender, RoutedEventArgs e)
        {
            Text = string.Empty;
            SearchBox.Focus();
        }
    }
}
