/*
 * ComboBox extended with one bindable string property, OverrideText, that defaults to empty; the
 * class itself never reads it, so any effect comes from templates or styles bound to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.TeamMedia
{
    public sealed class ComboBoxWithTextOverride : ComboBox
    {
        public static readonly DependencyProperty OverrideTextProperty =
             DependencyProperty.Register(
                nameof(OverrideText),
                typeof(string),
                typeof(ComboBoxWithTextOverride),
                new PropertyMetadata(string.Empty));

        public string OverrideText
        {
            set => SetValue(OverrideTextProperty, value);
            get => (string)GetValue(OverrideTextProperty);
        }
    }
}
