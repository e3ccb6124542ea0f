/*
 * A text box that empties itself when the button named PART_ClearButton in its template is
 * clicked. That button's Visibility is bound to HasText through a BooleanToVisibilityConverter.
 * HasText is a plain computed property, so the class raises PropertyChanged for it on each
 * TextChanged to keep the binding current.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Zaldaren.Wpf.Controls
{
    /// <summary>
    /// Declares the name and type of the template part that OnApplyTemplate looks up.
    /// </summary>
    [TemplatePart(Name=ClearButtonName, Type=typeof(Button))]
    public class ClearableTextBox : TextBox, INotifyPropertyChanged
    {
        protected const string ClearButtonName = "PART_ClearButton";

        /// <summary>
        /// Points the default style key at this type, so a theme style keyed on ClearableTextBox is
        /// used instead of the TextBox style.
        /// </summary>
        static ClearableTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ClearableTextBox),
                new FrameworkPropertyMetadata(typeof(ClearableTextBox)));
        }

        public bool HasText
        {
            get { return !string.IsNullOrEmpty(Text); }
        }

        public override void OnApplyTemplate()
        {
            // The `as` cast and null check let a template with no clear button, or with a
            // different element type under that name, still work as a plain text box.
            var clearButton = GetTemplateChild(ClearButtonName) as Button;

            if (null != clearButton)
            {
                clearButton.Click += OnClear;

                var binding = new Binding("HasText") {
                                                            Source = this,
                                                            Converter = new BooleanToVisibilityConverter()
                                                        };
                clearButton.SetBinding(VisibilityProperty, binding);
            }

            TextChanged += OnTextChange;

            base.OnApplyTemplate();
        }

        void OnClear(object sender, RoutedEventArgs args)
        {
            // Emptying Text raises TextChanged, which notifies HasText, and the binding then
            // collapses the button.
            Text = string.Empty;
        }

        void OnTextChange(object sender, RoutedEventArgs args)
        {
            OnPropertyChanged(nameof(HasText));
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
