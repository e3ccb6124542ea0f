/*
 * One-way binding converter that maps an IssueCode to the Code string of its IssueCodeAttribute,
 * or null when no attribute is found.
 */
namespace Zaldaren.Design.ErrorList.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using Zaldaren.Design.ErrorList.Issues;

public sealed class IssueCodeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Anything other than a boxed IssueCode throws on the cast.
        return IssueCodeAttribute.GetIssueCode((IssueCode)value)?.Code;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
