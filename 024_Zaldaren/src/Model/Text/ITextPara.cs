/*
 * Describes paragraph formatting: style, tabs, alignment, indents, spacing, line spacing, list
 * settings, direction, and commands that reset styles and change indentation.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Model.Text;

public interface ITextPara
{
    ITextStyleRef Style { get; set; }

    /// <summary>
    /// Tabs is read-only; change it through AddTab, DeleteTab and ClearAllTabs.
    /// </summary>
    IEnumerable<float> Tabs { get; }

    int? DefaultTabStop { get; set; }

    TextAlign? Alignment { get; set; }

    int? FirstLineIndent { get; set; }

    int? LeftIndent { get; set; }

    int? RightIndent { get; set; }

    float? SpaceBefore { get; set; }

    float? SpaceAfter { get; set; }

    LineSpacingRule? LineSpacingRule { get; set; }

    float? LineSpacing { get; set; }

    #region Lists

    TextAlign? ListAlignment { get; set; }

    int? IndentLevel { get; set; }

    /// <summary>
    /// ListIndex has no setter, unlike ListStart, so it can only be read.
    /// </summary>
    int? ListIndex { get; }

    int? ListStart { get; set; }

    TextColor? ListColor { get; set; }

    int? ListSizePercent { get; set; }

    float? ListTab { get; set; }

    ListType? ListType { get; set; }

    ListTypeFormat? ListTypeFormat { get; set; }

    char? BulletChar { get; set; }
    string BulletFont { get; set; }
    Image BulletPicture { get; set; }

    #endregion

    bool? RightToLeft { get; set; }

    void AddTab(float tabPos);

    void ClearAllTabs();

    /// <summary>
    /// DeleteTab takes an index into Tabs, while AddTab takes a tab position as a float.
    /// </summary>
    void DeleteTab(int tabIndex);

    void ResetBlockAndSpansMatchingSelection();

    /// <summary>
    /// commonStyle defaults to null; GetCommonStyle returns the same ITextStyleSpanStyle type, so
    /// its result can be passed here.
    /// </summary>
    void ResetStylesKeepFormatting(ITextStyleSpanStyle commonStyle = null);

    void ResetStylesOnBlock();

    void ResetSpanFormatting(bool preserveFont);

    void IncreaseIndent();

    void DecreaseIndent();

    ITextStyleSpanStyle GetCommonStyle();
}
