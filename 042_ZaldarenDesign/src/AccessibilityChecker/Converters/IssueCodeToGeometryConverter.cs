/*
 * Converts an issue code, given either as an IssueCode value or as its member name in a string,
 * into one of three geometries set on the converter, picked by the code's severity.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker.Converters
{
	public sealed class IssueCodeToGeometryConverter : IValueConverter
	{
		public Geometry? PassedGeometry { get; set; }

		public Geometry? WarningGeometry { get; set; }

		public Geometry? ErrorGeometry { get; set; }

		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo? culture)
		{
			// The name must match an IssueCode member exactly, case included, or Enum.Parse throws
			// ArgumentException.
			if (value is string strCode2)
			{
				value = Enum.Parse(typeof(IssueCode), strCode2);
			}

			IssueCode code = (IssueCode)value!;

			var severity = code.Severity();
			switch (severity)
			{
				case IssueSeverity.Message:
					return PassedGeometry;
				case IssueSeverity.Warning:
					return WarningGeometry;
				case IssueSeverity.Error:
					return ErrorGeometry;
			}

			// Reached only for a severity other than these three, in which case the binding
			// receives null.
			return null;
		}

		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo? culture)
		{
			throw new NotSupportedException();
		}
	}
}
