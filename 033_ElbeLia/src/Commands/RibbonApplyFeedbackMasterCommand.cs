using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Undo;
using Autofac;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// Applies the feedback master picked in a gallery button to the selected slides as one undo step.
/// </summary>
public class RibbonApplyFeedbackMasterCommand : BaseCommand
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // Null or empty arguments end the call without changes.
        if (IsNullOrEmpty(values))
        {
            return;
        }

        // The first argument must be a FeedbackMasterGalleryButton; any other type makes the cast
        // throw.
        var feedbackMaster = ((FeedbackMasterGalleryButton)values[0]).Item.MasterSlide;

        using IUndoGroup group = UndoManager.BeginUndoGrouping(Resources.ApplyFeedbackMaster);
        // The open group is passed in, so the applier's changes join the same undo step.
        FeedbackMasterApplier.Apply(StoryFile.CurrentProject!, SelectedSlidesProvider.SelectedSlides, feedbackMaster, group);
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }

    /// <summary>
    /// The provider is resolved from the container again on each access.
    /// </summary>
    static ISelectedSlidesProvider SelectedSlidesProvider => ContainerFactoryBase.Container.Resolve<ISelectedSlidesProvider>();
}
