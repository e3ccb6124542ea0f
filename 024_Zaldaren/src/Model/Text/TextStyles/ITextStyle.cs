/*
 * Describes a text style with a unique key, display name, level and type, block and hyperlink
 * sub-styles, scaling, and a modified flag with SetModified to mark it; it can also be cloned.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Model.Text.TextStyles;

public interface ITextStyle : ICloneable, IXElementCreator
{
    string UniqueKey { get; }
    string DisplayName { get; set; }
    TextStyleLevel Level { get; set; }
    TextStyleType Type { get; set; }
    ITextStyleBlockStyle BlockStyle { get; }
    ITextStyleHyperlinkStyles HyperlinkStyles { get; }
    bool IsModified { get; }
    bool IsDefaultStyle { get; }
    bool IsHyperlinkStyle { get; }
    void Scale(float scaleFactor);
    void SetModified();
}
