/*
 * Exposes an untyped list, created empty, through the FontFiles property.
 */
using System.Collections;

namespace Zaldaren.SwfGen;

public sealed class OutputFontResults
{
    public IList FontFiles => _fontFiles;
    private ArrayList _fontFiles = new ArrayList();
}
