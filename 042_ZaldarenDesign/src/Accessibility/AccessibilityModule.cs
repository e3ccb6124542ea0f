/*
 * Registers the accessibility checkers and the issue collector with Autofac so that each resolve
 * creates a new instance. Every resolved IAccessibilityChecker and IColorContrastEvaluator comes
 * back wrapped in its error-handling decorator.
 */
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.Accessibility.ColorContrast;
using Autofac;

namespace Zaldaren.Design.Accessibility;

public sealed class AccessibilityModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<DuplicateSlideTitleChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<DefaultSlideTitleChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<MissingTextStylesChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<BackgroundAudioNotPausedChecker>().AsImplementedInterfaces().InstancePerDependency();
        builder.RegisterType<BackgroundAudioVolumeChecker>().AsImplementedInterfaces().InstancePerDependency();
        // The color contrast checker is registered explicitly under both services, so each
        // decorator below wraps it when it is resolved through that service. Because of
        // InstancePerDependency, the two resolutions give separate instances.
        builder.RegisterType<ColorContrastChecker>()
            .As<IAccessibilityChecker>()
            .As<IColorContrastEvaluator>()
            .InstancePerDependency();
        // Wraps each type above that is resolved as IAccessibilityChecker, including
        // ColorContrastChecker.
        builder.RegisterDecorator<ErrorHandlingDecorator, IAccessibilityChecker>();
        builder.RegisterDecorator<ColorContrastEvaluatorErrorHandlingDecorator, IColorContrastEvaluator>();

        // The collector can be resolved both by its own type and by any of its interfaces.
        builder.RegisterType<AccessibilityIssueVisitorCollector>().AsSelf().AsImplementedInterfaces()
            .InstancePerDependency();
    }
}
