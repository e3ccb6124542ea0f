/*
 * Applies a proposed contrast fix to a text box. It re-evaluates the box, keeps only the edits the
 * finding allows, and writes them to the shape's appearance and document text inside one undo
 * group. It then re-evaluates and reports the result through the request's callbacks. When nothing
 * can be applied, it returns the current evaluation without calling any callback.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using System;
using System.Drawing;

namespace Zaldaren.Design.Accessibility.ColorContrast;

using Resources = Zaldaren.Design.Properties.Resources;
internal sealed class ColorContrastFixApplier : IColorContrastFixApplier
{
    /// <summary>
    /// A proposed font size below 1 is dropped, even when font size may be edited.
    /// </summary>
    private const float MinimumFontSize = 1f;

    private readonly IProjectProvider projectProvider;
    private readonly IColorContrastEvaluator evaluator;

    public ColorContrastFixApplier(IProjectProvider projectProvider, IColorContrastEvaluator evaluator)
    {
        this.projectProvider = projectProvider ?? throw new ArgumentNullException(nameof(projectProvider));
        this.evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
    }

    /// <summary>
    /// The box is evaluated again rather than trusting the proposal, so edit permission comes from
    /// the current finding. An Indeterminate evaluation has no finding, so all three edits become
    /// null and the current evaluation is returned. Example: CanEditFontSize is true and the
    /// proposed size is 0.5, so fontSize is null; with no color edits allowed, nothing changes.
    /// </summary>
    public ContrastEvaluation Apply(ColorContrastFixRequest request)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var textBox = request.TextBox;
        var current = evaluator.Evaluate(textBox);
        var finding = current.Finding;
        var textColor = finding?.CanEditForeground == true ? request.Proposal.TextColor : null;
        var backgroundColor = finding?.CanEditBackground == true ? request.Proposal.WritableBackgroundColor : null;
        var fontSize = finding?.CanEditFontSize == true && request.Proposal.FontSize >= MinimumFontSize
            ? request.Proposal.FontSize
            : null;
        if (textColor == null && backgroundColor == null && fontSize == null)
        {
            return current;
        }

        var project = projectProvider.Project;
        // Edits also need an IShape with an appearance and an open project, because the undo
        // manager comes from the project.
        if (textBox is not IShape shape || shape.Appearance == null || project == null)
        {
            return current;
        }

        // The order matters: apply, evaluate again, then publish the new result, focus by its
        // status, and finally invalidate issues.
        ApplyModelChanges(project, shape, textBox, textColor, backgroundColor, fontSize);
        var result = evaluator.Evaluate(textBox);
        request.PublishPostcondition(result);
        request.RequestFocus(result.Status);
        request.InvalidateIssues();
        return result;
    }

    private void ApplyModelChanges(
        IProject project,
        IShape shape,
        ITextBoxBase textBox,
        Color? textColor,
        Color? backgroundColor,
        float? fontSize)
    {
        // Disposing at the end of the method closes the group, so every edit below undoes as one
        // step.
        using var undoGroup = project.UndoManager.BeginUndoGrouping(Resources.Appearance);
        // When the slide is a non-default shape state, the edits go to that state's appearance.
        // Otherwise they go to the shape's main appearance.
        var statespecificAppearance = GetStateSpecificAppearance(shape);
        var appearance = statespecificAppearance ?? shape.Appearance;
        // The appearance is added to the undo group before any of its properties change.
        undoGroup.Add(appearance);
        if (textColor != null)
        {
            var themeColor = ThemeColor.FromColor(textColor.Value);
            // Both the current and the default fore color are set to the same theme color.
            appearance.ForeColor = themeColor;
            appearance.DefaultForeColor = themeColor;
        }

        if (backgroundColor != null)
        {
            // The fill type is forced to solid so that the new solid color is what renders.
            appearance.FillType = Enums.FillType.Solid;
            appearance.SolidFill.Color = ThemeColor.FromColor(backgroundColor.Value);
        }

        if (fontSize != null)
        {
            // The placeholder's own default size changes only when no state-specific appearance is
            // being edited.
            if (statespecificAppearance == null && shape is IPlaceholder placeholder)
            {
                placeholder.SetDefaultFontSize(fontSize.Value);
            }

            appearance.SetDefaultFontSize(fontSize.Value);
        }

        // Only text color and font size are pushed into the document text; the background is
        // applied through the appearance alone.
        UpdateDocument(shape, textColor, fontSize);
        NotifyAppearanceChanged(shape, textColor != null, backgroundColor != null, fontSize != null);
    }

    private static void UpdateDocument(IShape shape, Color? textColor, float? fontSize)
    {
        if (shape is not TextBoxBase textBox)
        {
            return;
        }

        if (textColor != null)
        {
            textBox.ApplyForeColorToDocument(ThemeColor.FromColor(textColor.Value));
        }

        if (fontSize != null)
        {
            textBox.ApplyFontSizeToDocument(fontSize.Value);
        }
    }

    /// <summary>
    /// Returns null for shapes that are not on a shape state, or whose state is the default.
    /// </summary>
    private static IAppearance GetStateSpecificAppearance(IShape shape)
    {
        return shape?.Slide is IShapeState shapeState && !shapeState.IsDefault
            ? shape.InternalAppearance
            : null;
    }

    /// <summary>
    /// Text color and font size share one Font notification. A background change sends a separate
    /// None notification, so one fix can raise both.
    /// </summary>
    private static void NotifyAppearanceChanged(
        IShape shape,
        bool textColorChanged,
        bool backgroundColorChanged,
        bool fontSizeChanged)
    {
        if (shape is not IAppearanceCallback appearanceCallback)
        {
            return;
        }

        if (textColorChanged || fontSizeChanged)
        {
            appearanceCallback.OnAppearanceChanged(
                new AppearanceChangeEventArgs(AppearanceProp.Font, null, null, false));
        }

        if (backgroundColorChanged)
        {
            appearanceCallback.OnAppearanceChanged(
                new AppearanceChangeEventArgs(AppearanceProp.None, null, null, false));
        }
    }
}
