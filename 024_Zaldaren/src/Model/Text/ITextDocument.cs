/*
 * Describes the document model behind a text control: plain text, a serialized State, scale, style
 * factories, selection, hyperlinks and variables, plus inserting, appending, replacing, pasting
 * and ranges.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Model.Text;

public interface ITextDocument
{
    string Text { get; set; }
    string State { get; set; }
    string ScaledState { get; }
    float Scale { get; set; }
    ITextStyleFactory TextStyleFactory { get; set; }
    IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }
    ITextRange Selection { get; }
    IHyperlinks Hyperlinks { get; }
    /// <summary>
    /// Each entry pairs a variable name with a sequence of rectangles, so one variable can cover
    /// several areas.
    /// </summary>
    IEnumerable<(string varName, IEnumerable<Rectangle> coords)> Variables { get; }

    string FlattenState(FlattenStateOptions flattenStateOptions, ITextStyleFactory textStyleFactory, bool simplify = true);

    /// <summary>
    /// textStyles may be null; the method takes the source and destination base formats and a
    /// source scale factor and returns a string.
    /// </summary>
    string ApplyStyleDelta(IEnumerable<ITextStyle>? textStyles, ITextBaseFormat sourceTextBaseFormat, ITextBaseFormat destinationTextBaseFormat, float sourceScaleFactor);

    /// <summary>
    /// AppendContent, InsertText, AppendText and ReplaceText each return an ITextRange that can be
    /// edited further.
    /// </summary>
    ITextRange AppendContent(ITextDocument textDocument);

    ITextRange InsertText(int charIndex, string text);

    ITextRange AppendText(string text);

    ITextRange ReplaceText(string text);

    void Paste(PasteFormatting pasteFormatting);

    ITextRange GetRange(int start, int end);

    void ScaleParagraphMetrics(float paragraphScale);

    IEnumerable<(string fontFamily, int start, int end)> GetFontFamilyRanges();
}
