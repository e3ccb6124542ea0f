/*
 * Context-menu commands to add or edit closed captions on audio and video. The two abstract
 * generic bases hold all behaviour, and each sealed class only picks its MediaType. Add shows only
 * when the media has no caption asset and Edit only when it has one, so at most one of them is
 * visible for a given media.
 */
using Zaldaren.ClosedCaptions;

namespace Zaldaren.Design.Commands.Ribbon;

using Zaldaren.Configuration;
using Zaldaren.Resources;

using Properties;

public sealed class RibbonContextMenuAddAudioCaptionsCommand : RibbonContextMenuAddCaptionsCommand<IClosedCaptionedAudio>
{
    /// <summary>
    /// Audio or video is the only thing each concrete class supplies.
    /// </summary>
    protected override MediaType MediaType => MediaType.Audio;
}

public abstract class RibbonContextMenuAddCaptionsCommand<T> : RibbonAddCaptionsCommand<T> where T : IClosedCaptionedMedia<T>
{
    /// <summary>
    /// While the AI assistant subscription is available, this label is the same manage-captions
    /// text used by the Edit command.
    /// </summary>
    public override string Text => Features.AiAssistantSubscription.IsAvailable() ?
                                   global::Zaldaren.Design.Properties.Resources.ManageCaptionsContextMenu :
                                   global::Zaldaren.Design.Properties.Resources.AddCaptionsSingleLine;

    public override string ToolTipTitle => global::Zaldaren.Design.Properties.Resources.ClosedCaptionsCreateToolTip;

    protected RibbonContextMenuAddCaptionsCommand()
    {
        Image = global::Zaldaren.Resources.Properties.Resources.ClosedCaptionAdd;
    }

    protected override void OnUpdate()
    {
        // Hidden for no media, for marker shapes and when captions already exist. Enabled is
        // computed separately, so the item can be visible but disabled.
        Visible = Media != null && Media is not Design.Shapes.IMarkerShape && ClosedCaptionsAsset == null;
        Enabled = IsSupportedByClosedCaptionsEditor;
    }
}

public sealed class RibbonContextMenuAddVideoCaptionsCommand : RibbonContextMenuAddCaptionsCommand<IClosedCaptionedVideo>
{
    protected override MediaType MediaType => MediaType.Video;
}

public sealed class RibbonContextMenuEditAudioCaptionsCommand : RibbonContextMenuEditCaptionsCommand<IClosedCaptionedAudio>
{
    protected override MediaType MediaType => MediaType.Audio;
}

public abstract class RibbonContextMenuEditCaptionsCommand<T> : RibbonAddCaptionsCommand<T> where T : IClosedCaptionedMedia<T>
{
    /// <summary>
    /// With the subscription available this matches the Add label, because only one of the two is
    /// ever visible.
    /// </summary>
    public override string Text => Features.AiAssistantSubscription.IsAvailable() ?
                                   global::Zaldaren.Design.Properties.Resources.ManageCaptionsContextMenu :
                                   global::Zaldaren.Design.Properties.Resources.EditCaptionsSingleLine;

    public override string ToolTipTitle => global::Zaldaren.Design.Properties.Resources.ClosedCaptionsEditToolTip;

    protected RibbonContextMenuEditCaptionsCommand()
    {
        Image = global::Zaldaren.Resources.Properties.Resources.ClosedCaptionEdit;
    }

    protected override void OnUpdate()
    {
        // The opposite of the Add condition on ClosedCaptionsAsset; the rest is the same.
        Visible = Media != null && Media is not Design.Shapes.IMarkerShape && ClosedCaptionsAsset != null;
        Enabled = IsSupportedByClosedCaptionsEditor;
    }
}

public sealed class RibbonContextMenuEditVideoCaptionsCommand : RibbonContextMenuEditCaptionsCommand<IClosedCaptionedVideo>
{
    protected override MediaType MediaType => MediaType.Video;
}
