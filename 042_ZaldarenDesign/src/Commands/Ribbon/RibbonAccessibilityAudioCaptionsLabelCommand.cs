/*
 * Binds the captions label command to closed-captioned audio media.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class
    RibbonAccessibilityAudioCaptionsLabelCommand : RibbonAccessibilityCaptionsLabelCommand<IClosedCaptionedAudio>
{
}
