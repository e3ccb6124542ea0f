/*
 * Wraps a text break's run properties, and builds a font import only when run properties are
 * given, so FontImport may be null.
 */
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Text;

internal class BreakImport : Runlike {
    public BreakImport(RunProperties runProperties) : base(runProperties) {
        if(runProperties != null) {
            FontImport = new FontImport(runProperties);
        }
    }

    public FontImport FontImport { get; }
}
