/*
 * Binds the captions export command to closed-captioned audio media.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonAccessibilityExportAudioCaptionsCommand : RibbonAccessibilityExportCaptionsCommand<IClosedCaptionedAudio>
{
}
