/*
 * Turns an issue code, given as an IssueCode value or its name, into the image set for that code's
 * severity. Message, Warning and Error each have their own property, and ConvertBack always
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker.Converters
{
	public sealed class IssueCodeToImageConverter : IValueConverter
	{
		public DrawingImage? MessageImage { get; set; }

		public DrawingImage? WarningImage { get; set; }

		public DrawingImage? ErrorImage { get; set; }

		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo? culture)
		{
			// An unknown or differently cased name makes Enum.Parse throw rather than fall through
			// to null.
			if (value is string strCode2)
			{
				value = Enum.Parse(typeof(IssueCode), strCode2);
			}

			var code = (IssueCode)value!;

			var severity = code.Severity();

			switch (severity)
			{
				case IssueSeverity.Message:
					return MessageImage;
				case IssueSeverity.Warning:
					return WarningImage;
				case IssueSeverity.Error:
					return ErrorImage;
			}

			return null;
		}

		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo? culture)
		{
			throw new NotSupportedException();
		}
	}
}
