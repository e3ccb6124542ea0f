/*
 * One-way converter that picks one of three settable images by the severity of an issue code. The
 * code may arrive as an IssueCode or as the name of an IssueCode member, which is parsed first.
 * Unset images convert to null.
 */
namespace Zaldaren.Design.ErrorList.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Zaldaren.Design.ErrorList.Issues;

public sealed class IssueCodeToImageConverter : IValueConverter
{
    public DrawingImage MessageImage { get; set; }

    public DrawingImage WarningImage { get; set; }

    public DrawingImage ErrorImage { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        switch (value)
        {
            case string code:
                // Enum.Parse throws ArgumentException for a name that is not an IssueCode member.
                value = Enum.Parse(typeof(IssueCode), code);
                break;
        }

        // A severity outside Message, Warning and Error returns null.
        return (IssueCodeExtensions.Severity((IssueCode)value)) switch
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
