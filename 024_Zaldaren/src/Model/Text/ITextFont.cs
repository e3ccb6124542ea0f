/*
 * Describes character formatting; Name is a plain string while every other property is nullable,
 * so each can be left without a value on its own.
 */
using Zaldaren.Enums;
namespace Zaldaren.Model.Text;

public interface ITextFont
{
    string Name { get; set; }

    float? Size { get; set; }

    TextColor? ForeColor { get; set; }

    TextColor? BackColor { get; set; }

    bool? Bold { get; set; }

    bool? Italic { get; set; }

    bool? Underline { get; set; }

    TextUnderlineStyle? UnderlineStyle { get; set; }

    bool? StrikeThrough { get; set; }

    bool? Subscript { get; set; }

    bool? Superscript { get; set; }

    bool? Shadow { get; set; }

    float? Spacing { get; set; }

    bool? SmallCaps { get; set; }

    bool? AllCaps { get; set; }

    int? LanguageId { get; set; }
    bool? Kerning { get; set; }

    void Reset();

    /// <summary>
    /// GrowFontSize and ShrinkFontSize take no step, so how far Size moves is left to the
    /// implementation.
    /// </summary>
    void GrowFontSize();
    void ShrinkFontSize();
}
