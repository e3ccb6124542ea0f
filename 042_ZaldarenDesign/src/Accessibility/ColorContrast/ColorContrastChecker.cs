using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.ProjectVisitor;
using Zaldaren.Text;
using Zaldaren.Text.Xml;

namespace Zaldaren.Design.Accessibility.ColorContrast;

/// <summary>
/// The colour contrast check of a text box (WCAG 1.4.3): each visible span's text colour against
/// the background rendered behind the box. Text of 18 pt, or 14 pt bold, is large and needs 3:1;
/// other text needs 4.5:1. The span with the lowest ratio against its requirement decides: the
/// box fails when it is below, passes otherwise; a box whose colours cannot be resolved is
/// indeterminate. A proposal (a new text colour, background or size) is evaluated the same way.
/// </summary>
internal sealed class ColorContrastChecker : IAccessibilityChecker, IColorContrastEvaluator
{
    private const float LargeTextPoints = 18f;
    private const float LargeBoldTextPoints = 14f;

    public string ShortName => "color-contrast";

    public IPotentialIssue CreateIssue(IProjectNode item)
    {
        if (item is not ITextBoxBase textBox || string.IsNullOrEmpty(textBox.Text))
        {
            return null;
        }

        return new ColorContrastAccessibilityIssue(ShortName, Evaluate(textBox), item);
    }

    public ContrastEvaluation Evaluate(ITextBoxBase textBox) => Evaluate(textBox, ContrastProposal.Empty);

    public ContrastEvaluation Evaluate(ITextBoxBase textBox, ContrastProposal proposal)
    {
        proposal ??= ContrastProposal.Empty;
        var drawingTheme = textBox.DrawingTheme;
        if (drawingTheme?.ThemeColors == null)
        {
            return ContrastEvaluation.Indeterminate(ContrastIndeterminateReason.MissingDrawingTheme);
        }

        if (textBox.Slide == null)
        {
            return ContrastEvaluation.Indeterminate(ContrastIndeterminateReason.MissingSlideAppearance);
        }

        IList<ISpan> spans;
        try
        {
            spans = LoadSpans(textBox);
        }
        catch (Exception e) when (RenderedBackgroundResolver.IsExpectedEvaluationException(e))
        {
            return ContrastEvaluation.Indeterminate(ContrastIndeterminateReason.DocumentLoadFailure);
        }

        if (spans.Count == 0)
        {
            return ContrastEvaluation.Indeterminate(ContrastIndeterminateReason.NoEvaluableSpans);
        }

        ContrastFinding worst = null;
        foreach (var span in spans)
        {
            var sourceForeground = proposal.TextColor ?? Resolve(span.Style.ForegroundColor, drawingTheme);
            if (sourceForeground is not { } foregroundColor || foregroundColor.IsEmpty)
            {
                return ContrastEvaluation.Indeterminate(ContrastIndeterminateReason.MissingForeground);
            }

            var background = RenderedBackgroundResolver.GetEffectiveBackgroundColor(
                (IShape)textBox,
                textBox.Slide,
                drawingTheme,
                out var provenance,
                out var sourceBackground,
                foregroundColor,
                writableBackgroundOverride: proposal.WritableBackgroundColor);
            if (background is not { } backgroundColor)
            {
                return ContrastEvaluation.Indeterminate(ContrastIndeterminateReason.MissingBackground);
            }

            var opaqueBackground = RenderedBackgroundResolver.MakeOpaque(backgroundColor);
            var blendedForeground = RenderedBackgroundResolver.CompositeBackgroundColors(opaqueBackground, foregroundColor);
            var fontSize = proposal.FontSize ?? span.Style.FontSize ?? 0f;
            var isBold = span.Style.FontIsBold == true;
            var isLarge = fontSize >= LargeTextPoints || (isBold && fontSize >= LargeBoldTextPoints);
            var finding = new ContrastFinding
            {
                ContrastRatio = WcagColorContrast.GetContrastRatio(blendedForeground, opaqueBackground),
                RequiredContrastRatio = isLarge ? WcagColorContrast.MinimumContrastRatioLargeText : WcagColorContrast.MinimumContrastRatioNormalText,
                IsLargeText = isLarge,
                IsBold = isBold,
                FontSize = fontSize,
                Foreground = blendedForeground,
                SourceForeground = foregroundColor,
                Background = opaqueBackground,
                SourceBackground = sourceBackground ?? backgroundColor,
                BackgroundProvenance = provenance,
                EditCapabilities = ContrastEditCapability.Foreground | ContrastEditCapability.FontSize |
                                   (provenance == ContrastBackgroundProvenance.ShapeAppearance ? ContrastEditCapability.Background : ContrastEditCapability.None),
                FailingSpan = span
            };

            if (worst == null || finding.ContrastRatio / finding.RequiredContrastRatio < worst.ContrastRatio / worst.RequiredContrastRatio)
            {
                worst = finding;
            }
        }

        return worst.ContrastRatio < worst.RequiredContrastRatio
            ? ContrastEvaluation.Fail(worst)
            : ContrastEvaluation.Pass(worst);
    }

    /// <summary>The visible (not blank) spans of the box's text, with its styles flattened in.</summary>
    private static IList<ISpan> LoadSpans(ITextBoxBase textBox)
    {
        var textBoxBase = (TextBoxBase)textBox;
        using var textEditor = new TextEditor(new TextBaseFormat(
            textBoxBase,
            textBoxBase.DrawingTheme,
            textBoxBase.GetDefaultFontName(),
            false,
            1));
        textEditor.LoadRtfOrState(textBoxBase.Text, new TextStyleFactory(textBoxBase.Slide), textBoxBase.ThemeTextStyleFactory);
        textEditor.Control.Document.Scale = textBoxBase.DocumentScaleFactor;
        var document = Serializer.LoadDocument(textEditor.Control.Document.FlattenState(FlattenStateOptions.All, new TextStyleFactory(textBoxBase.Slide), true));
        return document?.Content?.Blocks?
                   .SelectMany(block => block.Spans)
                   .Where(span => !string.IsNullOrWhiteSpace(span.Text))
                   .ToList()
               ?? new List<ISpan>();
    }

    private static Color? Resolve(TextColor? textColor, DrawingTheme drawingTheme)
    {
        if (textColor is not { } color || color.IsEmpty)
        {
            return null;
        }

        return color.ThemeColorType is ThemeColorType.None or ThemeColorType.CustomColor
            ? color.Color
            : drawingTheme.ThemeColors.GetColor(color.ThemeColorType, drawingTheme.ThemeColorScheme);
    }
}
