/*
 * An XLIFF export options model that adds a conformance level and a source culture.
 */
using System.Globalization;

namespace Zaldaren.Globalization.Internal.Xliff
{
    internal interface IXLiffExportOptionsViewModel : IExportOptionsViewModel
    {
        XliffVersion ConformanceLevel { get; }

        CultureInfo SourceCultureInfo { get; }
    }
}
