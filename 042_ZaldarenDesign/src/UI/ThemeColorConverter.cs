/*
 * Turns a ThemeColor binding value into a WPF SolidColorBrush, resolving it against the project's
 * current drawing theme and colour scheme; a value of any other type fails the cast.
 */
using System.Windows.Media;
using Zaldaren.Wpf;

namespace Zaldaren.Design.UI;

public sealed class ThemeColorConverter : System.Windows.Data.IValueConverter
{
    public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return new SolidColorBrush(((ThemeColor)(value)).ToColor(ProjectProvider.DrawingTheme, ProjectProvider.CurrentThemeColorScheme).ToWpfColor());
    }
    public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new System.NotImplementedException();
    }
}
