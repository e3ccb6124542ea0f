/*
 * Decides whether a shape still carries only default alt text. CreateIssue first filters the node
 * through ShapeCheckerHelpers.ShouldCreateIssueForIShape. It then builds a warning whose flag is
 * the negation of IsMissingCustomAltText. A shape escapes the report in any of these cases:
 * alt-text generation is pending for its asset, its alt text or accessible name differs from both
 * the asset display name and the shape name, it counts as inaccessible, or it is a text box with
 * plain text.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.Ai.AltText.Services;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.ProjectVisitor;
using Serilog;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class MissingCustomAltTextChecker : IAccessibilityChecker
{
    private readonly ILogger logger;
    private readonly IAiAltTextGenerationService aiAltTextGenerationService;

    public string ShortName => "missing-custom-alt-text";

    public MissingCustomAltTextChecker(ILogger logger, IAiAltTextGenerationService aiAltTextGenerationService)
    {
        this.logger = logger;
        this.aiAltTextGenerationService = aiAltTextGenerationService;
    }

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IShape shape || !ShapeCheckerHelpers.ShouldCreateIssueForIShape(shape, logger))
        {
            return null;
        }

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingCustomAltTextDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingCustomAltTextExplanation,
            IssueCode.A11yIssueMissingCustomAltText,
            !IsMissingCustomAltText(shape),
            item);
    }

    private bool IsMissingCustomAltText(IShape shape)
    {
        // A pending generation for the asset counts as custom alt text, so no issue is raised
        // while the service is still working.
        if (shape.Asset is not null &&
            aiAltTextGenerationService.IsAssetAltTextGenerationPending(shape.Asset.Guid))
        {
            return false;
        }

        string?   accessibleName = (shape as IAccessibleShape)?.NameForAltText;
        // A null name counts as default, as does a name equal to the asset display name or the
        // shape name; for example, NameForAltText "Picture 3" on a shape named "Picture 3" is a
        // default.
        bool defaultNameUsed  = accessibleName == null
                                || accessibleName == shape.Asset?.DisplayName
                                || accessibleName == shape.Name;
        bool altTextDefaultUsed = string.IsNullOrEmpty(shape.AltText)
                                   || shape.AltText == shape.Asset?.DisplayName
                                   || shape.AltText == shape.Name;

        // All three conditions must hold to continue; one custom value or an inaccessible shape
        // ends the check as not missing.
        if (!altTextDefaultUsed || !defaultNameUsed || !ShapeIsAccessible(shape)) return false;
        // Shapes that are not TextBoxBase give null here and so are reported as missing; a text
        // box with any plain text is not.
        string? plainText = (shape as TextBoxBase)?.PlainText;

        return string.IsNullOrEmpty(plainText);
    }

    private static bool ShapeIsAccessible(IShape shape)
    {
        // Only state shapes whose slide casts to IShapeState are checked against their owning
        // shape; every other shape uses its own flag.
        var shapeState = shape.IsStateShape ?
            shape.Slide as IShapeState :
            null;
        
        if(shapeState == null) return shape.IsAccessible;
        if(!shape.IsAccessible) return false;

        // A state shape passes only if it and its owning shape are both accessible; a null owning
        // shape counts as inaccessible.
        return shapeState.Shape?.IsAccessible ?? false;
    }
}
