using System.Collections.Generic;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// Launches the trigger wizard in create mode. The tooltip mentions the shortcut when the
/// trigger-wizard shortcut command is enabled, and the item is enabled by whether a trigger
/// provider is available.
/// </summary>
public sealed class RibbonActionCommand : BaseCommand
{
    public override string Text => Resources.Trigger;

    public override string ToolTipTitle => Zaldaren.Windows.Forms.Instances.UICommands.GetCommand<TriggerWizardShortcutKeyCommand>().Enabled ?
        Zaldaren.Resources.Properties.Resources.TriggerWithShortcutToolTip :
        Zaldaren.Resources.Properties.Resources.TriggerToolTip;

    /// <summary>
    /// The current slide is the default provider. When exactly one shape is selected, that shape
    /// replaces it, or null if the shape is not a provider. For example, with two shapes selected
    /// the slide is used; with one non-provider shape the result is null.
    /// </summary>
    static ITriggerProvider Provider
    {
        get
        {
            ITriggerProvider triggerProvider = ProjectProvider.CurrentSlideBase as ITriggerProvider;
            IReadOnlyList<IShape> shapes = FormatterContext.Shapes;

            if (shapes.Count == 1)
            {
                triggerProvider = shapes[0] as ITriggerProvider;
            }

            return triggerProvider;
        }
    }

    private RibbonActionCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.None | ProjectEvent.ShapeSelectionChanged | ProjectEvent.TriggerChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        var service = ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>();
        service.LaunchCreate();
    }

    protected override void OnUpdate()
    {
        Visible = true;

        // Shape states and slide-draw editing disable the command before any other check.
        if (ProjectProvider.CurrentSlideBase is IShapeState || EditingSlideDraw)
        {
            Enabled = false;
            return;
        }

        if (View == Zaldaren.Design.UI.ViewType.Slide)
        {
            base.OnUpdate();
        }

        if (View == Zaldaren.Design.UI.ViewType.GridView)
        {
            var slideListControl = ((ElbeLia.Forms.exMainForm)MainForm).StoryBoard;
            Enabled = slideListControl is not null && slideListControl.SelectedSlides().Count > 0;
        }

        // Enabled ends up decided by whether a trigger provider exists.
        Enabled = Provider is not null;
    }
}
