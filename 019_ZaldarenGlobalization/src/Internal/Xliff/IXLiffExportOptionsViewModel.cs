/*
 * Adds the chosen XLIFF version and source culture to the common export options.
 */
using System.Globalization;

namespace Zaldaren.Globalization.Internal.Xliff;

internal interface IXLiffExportOptionsViewModel : IExportOptionsViewModel
{
    XliffVersion ConformanceLevel { get; }

    CultureInfo SourceCultureInfo { get; }
}
