/*
 * A timeline layer for AI sounds that differs from SoundLayer only in its shared image, which is
 * chosen from the sound type and captions.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using ElbeLia.Shared;

namespace ElbeLia.Shapes;

public sealed class AiSoundLayer : SoundLayer
{
    public AiSoundLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    protected override Image? GetSharedImage()
    {
        // Shapes that are not IAiSound get no image. Otherwise, sound effects and text-to-speech
        // each have a captioned and an uncaptioned disabled image.
        if (base.Shape is not IAiSound shape)
        {
            return null;
        }
        
        return SR.GetSharedImage(shape.SoundType == AiSoundType.SoundEffects
            ? (shape.HasCaptions ? SharedImages.ai_sound_effects_closed_captions_disabled : SharedImages.ai_sound_effects_disabled)
            : (shape.HasCaptions ? SharedImages.ai_tts_closed_captions_disabled : SharedImages.ai_tts_disabled));
    }
}
