/*
 * One-way converter that picks one of three DrawingImage properties for an IssueSeverity value;
 * the images are set by whoever declares the converter.
 */
namespace Zaldaren.Design.ErrorList.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Zaldaren.Design.ErrorList.Issues;

public sealed class IssueSeverityImageConverter : IValueConverter
{
    /// <summary>
    /// Each image stays null until assigned, and the matching severity then converts to null.
    /// </summary>
    public DrawingImage MessageImage { get; set; }

    public DrawingImage WarningImage { get; set; }

    public DrawingImage ErrorImage { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Takes an IssueSeverity directly; a string or null fails the cast, and a severity outside
        // the three named ones returns null.
        return (IssueSeverity)value switch
        {
            IssueSeverity.Message => this.MessageImage, IssueSeverity.Warning => this.WarningImage, IssueSeverity.Error => this.ErrorImage,
            _ => default
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
