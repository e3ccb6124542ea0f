using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Imports or replaces closed captions for video media.
/// </summary>
public class RibbonAccessibilityAddVideoCaptionsCommand : RibbonAccessibilityAddCaptionsCommand<IClosedCaptionedVideo>
{
}
