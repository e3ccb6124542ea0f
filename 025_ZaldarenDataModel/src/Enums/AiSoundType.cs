/*
 * Unlike the neighbouring enums, its members carry no XmlEnum names.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum AiSoundType
    {
        SoundEffects,
        TextToSpeech
    }
}
