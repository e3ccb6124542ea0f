/*
 * Internal source of fallback font family names as a string sequence.
 */
using System.Collections.Generic;

namespace Zaldaren.Text {
    internal interface IFallbackFontsProvider {
        IEnumerable<string> FallbackFonts { get; }
    }
}
