/*
 * Base class for feature-gated labs ribbon commands. Executing one resolves
 * EditStorylineLabsFeaturesView from the Autofac container and shows it as a dialog centred on
 * MainForm.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.StorylineLabs;
using Zaldaren.Wpf.View;
using Autofac;
using static ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public abstract class RibbonStorylineLabsBaseCommand : FeatureCommand
{
    public override IFeature Feature => Features.StorylineLabs;

    public override string ToolTipTitle => LabsTooltip;

    public override string Text => Labs;

    protected override void OnExecute(params object[] values)
    {
        ContainerFactoryBase.Container.Resolve<EditStorylineLabsFeaturesView>().ShowCenteredDialog(MainForm.Handle);
    }
}
