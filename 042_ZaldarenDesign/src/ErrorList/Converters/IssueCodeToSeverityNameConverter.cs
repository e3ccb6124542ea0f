/*
 * One-way converter that turns an IssueCode, or the name of one as a string, into the localized
 * description of that code's severity.
 */
namespace Zaldaren.Design.ErrorList.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using Zaldaren.Design.ErrorList.Issues;

public sealed class IssueCodeToSeverityNameConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        switch (value)
        {
            case string code:
                // The parse is case-sensitive and throws for a name that is not an IssueCode
                // member.
                value = Enum.Parse(typeof(IssueCode), code);
                break;
        }

        return CommonUtils.GetLocalizedDescription(IssueCodeExtensions.Severity((IssueCode)value));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
