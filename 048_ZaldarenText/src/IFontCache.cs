/*
 * Disposable font cache keyed by family, em size and style. It hands out GdiFont objects and raw
 * HFONT handles, and stores engine-specific layout fonts as untyped disposables, with placeholder
 * family names resolved separately.
 */
using Zaldaren.Drawing.Text;
using System;
using System.Drawing;

namespace Zaldaren.Text {
    public interface IFontCache : IDisposable {
        GdiFont GetFont(string familyName, float emSize, FontStyle style);
        IntPtr GetHFont(string familyName, float emSize, FontStyle style);
        object? GetLayoutFont(string familyName, float emSize, FontStyle style);
        void CacheLayoutFont(string familyName, float emSize, FontStyle style, IDisposable layoutFont);
        string FamilyNameFromPlaceholder(string fontFamily);
    }
}
