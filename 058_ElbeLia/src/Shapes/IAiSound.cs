/*
 * Sound shape with closed captions that also reports its AiSoundType.
 */
using Zaldaren.DataModel.Enums;

namespace ElbeLia.Shapes
{
    public interface IAiSound : Zaldaren.Design.Shapes.ISound, Zaldaren.Design.Shapes.IClosedCaptionsSound
    {
        AiSoundType SoundType { get; }
    }
}
