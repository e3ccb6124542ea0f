/*
 * History-tracked, serializable picture adjustments: opacity, contrast and brightness with their
 * levels, a recolor mode with a theme color variation and a read-only recolor type, and a blend
 * mode with a color, plus Reset.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

public interface IPictureFormat : IHistoryData, ISerializable
{
    #region properties
    float Opacity { get; set; }

    PictureContrast Contrast { get; set; }

    float ContrastLevel { get; set; }

    PictureBrightness Brightness { get; set; }

    float BrightnessLevel { get; set; }

    PictureRecolor Recolor { get; set; }

    ThemeColor RecolorVariation { get; set; }
    
    PictureRecolorType RecolorType { get; }

    BlendMode BlendMode { get; set; }

    ThemeColor BlendColor { get; set; }
    #endregion

    #region methods
    void Reset();
    #endregion
}
