/*
 * Registers accessibility checkers with Autofac and implements three of them. Each checker has a
 * short name. When handed a project node of the kind it inspects, it returns an AccessibilityIssue
 * whose passed flag holds the result of its test, and for nodes of other kinds it returns null.
 * After its own registrations the module also loads the design library's accessibility module.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.Properties;
using Zaldaren.ProjectVisitor;
using Zaldaren.Design.ErrorList.Issues;
using ElbeLia.Quiz;
using Zaldaren.ThreeSixty.Model;

using System.Windows.Forms;
using Autofac;
using Serilog;
using Module = Autofac.Module;

namespace ElbeLia.Accessibility.Checkers;

public sealed class AccessibilityModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        // Each checker is registered under every interface it implements and is built afresh on
        // each resolve. The ones shown here can therefore be resolved together as
        // IAccessibilityChecker services, and they share no instance state.
        builder.RegisterType<DefaultSceneTitleChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<DuplicateSceneTitleChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<AltTextTooLongChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<ThreeSixtyMediaMarkerAltTextTooLongChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<MissingCustomAltTextChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<ThreeSixtyMediaMarkerMissingCustomAltTextChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<TargetSizeChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<InteractionNotAccessibleChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<GetMissingCaptionsChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<GetCaptionsNeedApprovalChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<VideoSetToAutoplayChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<DisabledVideoControlBarChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<MinimumFontSizeChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<MarkerAnimationsChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<DisabledAccessibilityControlsChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<DisabledSkipNavChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<DisabledPlaybackSpeedChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<MissingModernTextChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<RestrictedOrientationChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<MissingPlayPauseChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<SlideAdvancesAutomaticallyChecker>().AsImplementedInterfaces().InstancePerDependency();

        // The fully qualified name is required because inside this namespace the bare name
        // AccessibilityModule would refer to this class itself.
        builder.RegisterModule(new Zaldaren.Design.Accessibility.AccessibilityModule());
    }
}

internal sealed class AltTextTooLongChecker : IAccessibilityChecker
{
    private readonly ILogger logger;

    public string ShortName => "alt-text-too-long";

    public AltTextTooLongChecker(ILogger logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Only shapes accepted by ShapeCheckerHelpers.ShouldCreateIssueForIShape get a result. Any
    /// other node, or a rejected shape, yields null, which means the check does not apply rather
    /// than that it passed.
    /// </summary>
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is IShape shape && ShapeCheckerHelpers.ShouldCreateIssueForIShape(shape, logger, true))
        {
            return new AccessibilityIssue(
                ShortName, 
                IssueSeverity.Warning,
                Resources.A11yIssueAltTextTooLongDescription, 
                Resources.A11yIssueAltTextTooLongExplanation, 
                IssueCode.A11yIssueAltTextTooLong, 
                passed: !IsIssue(shape), 
                item
            );
        }

        return null;
    }

    /// <summary>
    /// A shape fails only if it is accessible and its alt text is longer than 150 characters, with
    /// null alt text counting as length 0. For example, 150 characters pass and 151 fail, and a
    /// shape that is not accessible passes whatever its alt text.
    /// </summary>
    private bool IsIssue(IShape shape)
    {
        return ShapeIsAccessible(shape) && (shape.AltText?.Length ?? 0) > 150;
    }

    /// <summary>
    /// For a state shape, its Slide is taken as the IShapeState, and both the state shape and the
    /// owning shape must be accessible; a null owning shape counts as not accessible. If the shape
    /// is not a state shape, or its Slide is not an IShapeState, only the shape's own flag decides.
    /// </summary>
    private static bool ShapeIsAccessible(IShape shape)
    {
        IShapeState? stateShape = shape.IsStateShape ? shape.Slide as IShapeState : null;
        return stateShape is not null ? shape.IsAccessible && stateShape.Shape?.IsAccessible == true : shape.IsAccessible;
    }
}

internal sealed class DefaultSceneTitleChecker : IAccessibilityChecker
{
    public string ShortName => "default-scene-title";

    /// <summary>
    /// Question bank scenes are skipped and return null, while every other scene gets a
    /// Message-level result.
    /// </summary>
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is IScene scene && scene is not IQuestionBankScene)
        {
            return new AccessibilityIssue(
                ShortName,
                IssueSeverity.Message, 
                Resources.A11yIssueDefaultSceneTitleDescription, 
                Resources.A11yIssueDefaultSceneTitleExplanation, 
                IssueCode.A11yIssueDefaultSceneTitle, 
                passed: !IsIssue(scene), 
                item
            );
        }

        return null;
    }

    /// <summary>
    /// A blank name (flagged empty, or null or whitespace) fails only when the scene has a table of
    /// contents entry. A missing project, table of contents or entry makes the scene pass.
    /// </summary>
    private static bool IsIssue(IScene scene)
    {
        return (scene.NameIsEmpty || string.IsNullOrWhiteSpace(scene.Name)) && scene.Project?.TableOfContents?.GetEntry(scene) is not null;
    }
}
        
internal sealed class DisabledAccessibilityControlsChecker : IAccessibilityChecker
{
    public string ShortName => "disabled-accessibility-controls";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        // Every project yields a result, and it passes when the player data returns true for the
        // "settings" control state.
        if (item is IProject project)
        {
            return new AccessibilityIssue(
                ShortName, 
                IssueSeverity.Message, 
                Resources.A11yIssueDisabledAccessibilityControlsDescription, 
                Resources.A11yIssueDisabledAccessibilityControlsExplanation, 
                IssueCode.A11yIssueDisabledAccessibilityControls, 
                passed: project.PlayerData.GetControlState("settings", null, true), 
                item
            );
        }

        return null;
    }
}
