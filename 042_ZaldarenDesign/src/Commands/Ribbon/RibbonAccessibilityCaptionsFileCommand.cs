/*
 * Read-only ribbon item that names the current captions file. It shows a not-supported message,
 * the file name without its folder, or a none message. It is enabled only when captions are
 * supported and an asset exists. Executing it does nothing.
 */
using System.IO;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class RibbonAccessibilityCaptionsFileCommand<T> : RibbonClosedCaptionsCommandBase<T>
    where T : IClosedCaptionedMedia<T>
{
    public override string Text
    {
        get
        {
            if (!SupportsClosedCaptions)
            {
                return Resources.ClosedCaptionsNotSupportedText;
            }

            return ClosedCaptionsAsset is { } captions
                ? Path.GetFileName(captions.OriginalFilename)
                : Resources.ClosedCaptionsNoneText;
        }
    }

    public override string ToolTipTitle => ClosedCaptionsAsset is { } captions ? Path.GetFileName(captions.OriginalFilename) : Resources.ClosedCaptionsFileTooltip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = SupportsClosedCaptions && ClosedCaptionsAsset is not null;
    }
}
