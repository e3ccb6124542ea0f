/*
 * Binds the captions-file display command to closed-captioned audio media.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonAccessibilityAudioCaptionsFileCommand : RibbonAccessibilityCaptionsFileCommand<IClosedCaptionedAudio>
{
}
