/*
 * Converts the integer codes Quizmaker stores for picture brightness, contrast, recolor and blend
 * mode into the matching Zaldaren enum values. Each helper is an independent lookup over a fixed
 * table of codes. A code outside its table falls back to None, so unknown or negative input
 * returns a value instead of throwing.
 */
namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// All members are static, so the helpers are called on the type itself.
/// </summary>
internal class QMPictureFormatImporter
{
    #region Helpers
    /// <summary>
    /// Codes 1 to 4 step down from minus forty to minus ten percent, and 5 to 8 step up from plus
    /// ten to plus forty. The fifty percent extremes come last, as 9 and 10. So the code order is
    /// not the brightness order: 4 gives MinusTenPercent but 9 gives MinusFiftyPercent.
    /// </summary>
    internal static Zaldaren.Enums.PictureBrightness PictureBrightnessFromInt(int pictureBrightness)
    {
        // Also the result for codes outside 0 to 10, for example 11 or -1.
        Zaldaren.Enums.PictureBrightness pb = Zaldaren.Enums.PictureBrightness.None;

        switch (pictureBrightness)
        {
            // Code 0 is the explicit no-adjustment value and gives the same result as the
            // fallback.
            case 0:
                pb = Zaldaren.Enums.PictureBrightness.None;
                break;
            case 1:
                pb = Zaldaren.Enums.PictureBrightness.MinusFortyPercent;
                break;
            case 2:
                pb = Zaldaren.Enums.PictureBrightness.MinusThirtyPercent;
                break;
            case 3:
                pb = Zaldaren.Enums.PictureBrightness.MinusTwentyPercent;
                break;
            case 4:
                pb = Zaldaren.Enums.PictureBrightness.MinusTenPercent;
                break;
            case 5:
                pb = Zaldaren.Enums.PictureBrightness.PlusTenPercent;
                break;
            case 6:
                pb = Zaldaren.Enums.PictureBrightness.PlusTwentyPercent;
                break;
            case 7:
                pb = Zaldaren.Enums.PictureBrightness.PlusThirtyPercent;
                break;
            case 8:
                pb = Zaldaren.Enums.PictureBrightness.PlusFortyPercent;
                break;
            // The fifty percent values follow the forty percent ones in the code table rather than
            // sitting next to them.
            case 9:
                pb = Zaldaren.Enums.PictureBrightness.MinusFiftyPercent;
                break;
            case 10:
                pb = Zaldaren.Enums.PictureBrightness.PlusFiftyPercent;
                break;
        }

        return pb;
    }

    /// <summary>
    /// Uses the same code table as PictureBrightnessFromInt. Code 0 is None, 1 to 4 are minus forty
    /// to minus ten percent, 5 to 8 are plus ten to plus forty, 9 is minus fifty and 10 is plus
    /// fifty. Any other code returns None.
    /// </summary>
    internal static Zaldaren.Enums.PictureContrast PictureContrastFromInt(int pictureContrast)
    {
        Zaldaren.Enums.PictureContrast pc = Zaldaren.Enums.PictureContrast.None;

        switch (pictureContrast)
        {
            case 0:
                pc = Zaldaren.Enums.PictureContrast.None;
                break;
            case 1:
                pc = Zaldaren.Enums.PictureContrast.MinusFortyPercent;
                break;
            case 2:
                pc = Zaldaren.Enums.PictureContrast.MinusThirtyPercent;
                break;
            case 3:
                pc = Zaldaren.Enums.PictureContrast.MinusTwentyPercent;
                break;
            case 4:
                pc = Zaldaren.Enums.PictureContrast.MinusTenPercent;
                break;
            case 5:
                pc = Zaldaren.Enums.PictureContrast.PlusTenPercent;
                break;
            case 6:
                pc = Zaldaren.Enums.PictureContrast.PlusTwentyPercent;
                break;
            case 7:
                pc = Zaldaren.Enums.PictureContrast.PlusThirtyPercent;
                break;
            case 8:
                pc = Zaldaren.Enums.PictureContrast.PlusFortyPercent;
                break;
            // As with brightness, code 9 is the minus fifty step even though 8 is plus forty.
            case 9:
                pc = Zaldaren.Enums.PictureContrast.MinusFiftyPercent;
                break;
            case 10:
                pc = Zaldaren.Enums.PictureContrast.PlusFiftyPercent;
                break;
        }

        return pc;
    }

    /// <summary>
    /// Maps codes 0 to 20 to recolor presets. Codes 1 to 4 are gray and sepia tones; 5 to 10 are
    /// dark and light accent and link colors; 11 to 14 are transparent, ink and paper colors; 15 to
    /// 20 are plain and dark accent colors. Codes outside the table, such as 21, return None.
    /// </summary>
    internal static Zaldaren.Enums.PictureRecolor PictureRecolorFromInt(int pictureRecolor)
    {
        // Also the result for any code outside 0 to 20, so an unknown recolor code reads as no
        // recolor.
        Zaldaren.Enums.PictureRecolor pr = Zaldaren.Enums.PictureRecolor.None;

        switch (pictureRecolor)
        {
            case 0:
                pr = Zaldaren.Enums.PictureRecolor.None;
                break;
            case 1:
                pr = Zaldaren.Enums.PictureRecolor.ExtraMediumGray;
                break;
            case 2:
                pr = Zaldaren.Enums.PictureRecolor.NoColor;
                break;
            case 3:
                pr = Zaldaren.Enums.PictureRecolor.Grayscale;
                break;
            case 4:
                pr = Zaldaren.Enums.PictureRecolor.Sepia;
                break;
            case 5:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor5Dark;
                break;
            case 6:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor6Dark;
                break;
            case 7:
                pr = Zaldaren.Enums.PictureRecolor.DarkLinkColor;
                break;
            case 8:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor5Light;
                break;
            case 9:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor6Light;
                break;
            case 10:
                pr = Zaldaren.Enums.PictureRecolor.LightLinkColor;
                break;
            case 11:
                pr = Zaldaren.Enums.PictureRecolor.TransparentColor5;
                break;
            case 12:
                pr = Zaldaren.Enums.PictureRecolor.TransparentColor6;
                break;
            case 13:
                pr = Zaldaren.Enums.PictureRecolor.InkColor2;
                break;
            case 14:
                pr = Zaldaren.Enums.PictureRecolor.PaperColor3;
                break;
            case 15:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor1;
                break;
            case 16:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor2;
                break;
            case 17:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor3;
                break;
            case 18:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor4;
                break;
            case 19:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor3Dark;
                break;
            case 20:
                pr = Zaldaren.Enums.PictureRecolor.AccentColor4Dark;
                break;
        }

        return pr;
    }

    /// <summary>
    /// Maps codes 0 to 18 to blend modes. Code 0 gives None and code 1 gives Normal, which are
    /// separate enum values, so a source 0 does not become Normal. Codes above 18 or below 0 also
    /// return None, the same as code 0.
    /// </summary>
    internal static Zaldaren.Enums.BlendMode PictureBlendModeFromInt(int blendMode)
    {
        Zaldaren.Enums.BlendMode bm = Zaldaren.Enums.BlendMode.None;

        switch (blendMode)
        {
            // None here marks an explicit absence of blending, as distinct from the Normal mode at
            // code 1.
            case 0:
                bm = Zaldaren.Enums.BlendMode.None;
                break;
            case 1:
                bm = Zaldaren.Enums.BlendMode.Normal;
                break;
            case 2:
                bm = Zaldaren.Enums.BlendMode.Multiply;
                break;
            case 3:
                bm = Zaldaren.Enums.BlendMode.Screen;
                break;
            case 4:
                bm = Zaldaren.Enums.BlendMode.Overlay;
                break;
            case 5:
                bm = Zaldaren.Enums.BlendMode.Darken;
                break;
            case 6:
                bm = Zaldaren.Enums.BlendMode.Lighten;
                break;
            case 7:
                bm = Zaldaren.Enums.BlendMode.ColorDodge;
                break;
            case 8:
                bm = Zaldaren.Enums.BlendMode.ColorBurn;
                break;
            case 9:
                bm = Zaldaren.Enums.BlendMode.HardLight;
                break;
            case 10:
                bm = Zaldaren.Enums.BlendMode.SoftLight;
                break;
            case 11:
                bm = Zaldaren.Enums.BlendMode.Difference;
                break;
            case 12:
                bm = Zaldaren.Enums.BlendMode.Hue;
                break;
            case 13:
                bm = Zaldaren.Enums.BlendMode.Saturation;
                break;
            case 14:
                bm = Zaldaren.Enums.BlendMode.Color;
                break;
            case 15:
                bm = Zaldaren.Enums.BlendMode.Luminosity;
                break;
            case 16:
                bm = Zaldaren.Enums.BlendMode.LinearBurn;
                break;
            case 17:
                bm = Zaldaren.Enums.BlendMode.Exclusion;
                break;
            case 18:
                bm = Zaldaren.Enums.BlendMode.Subtraction;
                break;
        }

        return bm;
    }

    #endregion
}
