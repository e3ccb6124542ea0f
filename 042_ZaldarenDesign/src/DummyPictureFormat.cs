/*
 * Supplies a picture format that always reports neutral values and ignores changes. Its getters
 * return opacity 100, default contrast, brightness and recolor, zero levels, empty theme colors,
 * no recolor type and normal blending. Setters and Reset discard their input.
 */
namespace Zaldaren.Design;

using System;
using System.Runtime.Serialization;

using Zaldaren.Model;

public sealed class DummyPictureFormat : IPictureFormat, IHistoryData, ISerializable
{
    #region IPictureFormat Members

    public float Opacity
    {
        get => 100;
        set { }
    }
    public Enums.PictureContrast Contrast
    {
        get => Enums.PictureContrast.Default;
        set { }
    }
    public float ContrastLevel
    {
        get => 0;
        set { }
    }
    public Enums.PictureBrightness Brightness
    {
        get => Enums.PictureBrightness.Default;
        set { }
    }
    public float BrightnessLevel
    {
        get => 0;
        set { }
    }
    public Enums.PictureRecolor Recolor
    {
        get => Enums.PictureRecolor.Default;
        set { }
    }

    public ThemeColor RecolorVariation
    {
        get => ThemeColor.Empty;
        set { }
    }

    /// <summary>
    /// Read-only, so no setter needs to discard anything.
    /// </summary>
    public Enums.PictureRecolorType RecolorType => Enums.PictureRecolorType.None;

    public Enums.BlendMode BlendMode
    {
        get => Enums.BlendMode.Normal;
        set { }
    }

    public ThemeColor BlendColor
    {
        get => ThemeColor.Empty;
        set { }
    }

    public void Reset() { }

    /// <summary>
    /// Serialization, Save and Restore all throw NotSupportedException, so this object cannot be
    /// serialized or captured in undo history.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        throw new NotSupportedException();
    }

    public IHistoryState Save()
    {
        throw new NotSupportedException();
    }

    public void Restore(IHistoryState state)
    {
        throw new NotSupportedException();
    }

    #endregion
}
