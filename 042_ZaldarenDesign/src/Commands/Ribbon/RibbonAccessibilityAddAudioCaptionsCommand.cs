/*
 * Binds the add-or-replace captions command to closed-captioned audio media.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonAccessibilityAddAudioCaptionsCommand : RibbonAccessibilityAddCaptionsCommand<IClosedCaptionedAudio>
{
}
