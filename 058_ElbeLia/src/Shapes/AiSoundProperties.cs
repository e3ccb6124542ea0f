/*
 * Sound properties for AI sounds whose written form carries one extra attribute, the sound type,
 * named by SerializationConstants.SoundType. The static overload writes that attribute for any
 * given type. The instance override passes the owning sound's current SoundType.
 */
using Zaldaren;
using System;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes;

[Serializable]
public sealed class AiSoundProperties : ClosedCaptionsSoundProperties
{
    /// <summary>
    /// Null when the sound is not an IAiSound; the ! only silences the nullable warning.
    /// </summary>
    private IAiSound AiSound => (base.Sound as IAiSound)!;

    public AiSoundProperties(ISound sound)
        : base(sound)
    {
    }

    public AiSoundProperties(AiSoundProperties other, CopyOptions copyOptions)
        : base((ClosedCaptionsSoundProperties)other, copyOptions)
    {
    }
    
    public static void AddProperties(IXWriter writer, XElement propsElement, AiSoundType soundType)
    {
        propsElement.Add(EnumValue.ToXAttribute(SerializationConstants.SoundType, soundType));
    }

    protected override void AddProperties(IXWriter writer, XElement propsElement)
    {
        AddProperties(writer, propsElement, AiSound.SoundType);
    }

    protected override void GetProperties(XElement propsElement, IXContext context)
    {
    }
    
    private static class SerializationConstants
    {
        public const string SoundType = "st";
    }
}
