/*
 * A thread-safe list of text styles that also resolves style references, gives the default and
 * hyperlink styles, resets styles, makes unique names and resizes from oldSize to newSize.
 */
using System.Drawing;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;

namespace Zaldaren.Model.Text.TextStyles;

public interface ITextStyles : IThreadSafeList<ITextStyle>
{
    ITextStyle HyperlinkStyle { get; }
    ITextStyleHyperlinkStyles HyperlinkStyles { get; }
    ITextStyle DefaultStyle { get; }
    ITextStyle GetTextStyle(ITextStyleRef styleRef);
    void ResetTextStyle(ITextStyle textStyle, bool notesStyle = false);
    string GetUniqueName(string styleName);
    bool HasCustomStyles();
    bool IsModified();
    void Resize(Size oldSize, Size newSize, bool useNewFontScaling);
}
