/*
 * Supplies localized descriptions for five picture-formatting enums: brightness, contrast, recolor
 * type, recolor and picture style. Custom always returns an empty string, as do Default where the
 * enum has it and PictureStyleType.None, while one small set of levelled resources, Lighter40
 * through Darker40 plus Normal, is shared by brightness, contrast and style, so contrast and style
 * steps read as lighter or darker text. Each method throws ArgumentOutOfRangeException for values
 * its switch doesn't list, and no method calls another.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class PictureInfo
    {
        /// <summary>
        /// Brightness steps run from Lighter40 down to Darker40 in tens around Normal, each mapped
        /// to the resource of the same name.
        /// </summary>
        public static String GetDescription(this PictureBrightness pictureBrightness)
        {
            switch (pictureBrightness)
            {
                // Default and Custom both yield String.Empty, so callers can't tell them apart by
                // description.
                case Zaldaren.DataModel.Enums.PictureBrightness.Default:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureBrightness.Custom:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureBrightness.Lighter40:
                    return Resources.Lighter40;

                case Zaldaren.DataModel.Enums.PictureBrightness.Lighter30:
                    return Resources.Lighter30;

                case Zaldaren.DataModel.Enums.PictureBrightness.Lighter20:
                    return Resources.Lighter20;

                case Zaldaren.DataModel.Enums.PictureBrightness.Lighter10:
                    return Resources.Lighter10;

                case Zaldaren.DataModel.Enums.PictureBrightness.Normal:
                    return Resources.Normal;

                case Zaldaren.DataModel.Enums.PictureBrightness.Darker10:
                    return Resources.Darker10;

                case Zaldaren.DataModel.Enums.PictureBrightness.Darker20:
                    return Resources.Darker20;

                case Zaldaren.DataModel.Enums.PictureBrightness.Darker30:
                    return Resources.Darker30;

                case Zaldaren.DataModel.Enums.PictureBrightness.Darker40:
                    return Resources.Darker40;
            }
            throw new ArgumentOutOfRangeException("pictureBrightness");
        }

        /// <summary>
        /// Contrast has its own members but no resources of its own: Increase maps to the Lighter
        /// resources and Decrease to the Darker ones, step for step, so Increase30 returns
        /// Resources.Lighter30.
        /// </summary>
        public static String GetDescription(this PictureContrast pictureContrast)
        {
            switch (pictureContrast)
            {
                case Zaldaren.DataModel.Enums.PictureContrast.Default:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureContrast.Custom:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureContrast.Increase40:
                    return Resources.Lighter40;

                case Zaldaren.DataModel.Enums.PictureContrast.Increase30:
                    return Resources.Lighter30;

                case Zaldaren.DataModel.Enums.PictureContrast.Increase20:
                    return Resources.Lighter20;

                case Zaldaren.DataModel.Enums.PictureContrast.Increase10:
                    return Resources.Lighter10;

                case Zaldaren.DataModel.Enums.PictureContrast.Normal:
                    return Resources.Normal;

                case Zaldaren.DataModel.Enums.PictureContrast.Decrease10:
                    // Decrease10 through Decrease40 reuse Darker10 through Darker40, so editing
                    // those resources changes brightness, contrast and style text together.
                    return Resources.Darker10;

                case Zaldaren.DataModel.Enums.PictureContrast.Decrease20:
                    return Resources.Darker20;

                case Zaldaren.DataModel.Enums.PictureContrast.Decrease30:
                    return Resources.Darker30;

                case Zaldaren.DataModel.Enums.PictureContrast.Decrease40:
                    return Resources.Darker40;
            }
            throw new ArgumentOutOfRangeException("pictureContrast");
        }

        /// <summary>
        /// Describes the recolor category; unlike the level enums it has no Default, and None
        /// returns real text, NoRecolor, instead of an empty string.
        /// </summary>
        public static String GetDescription(this PictureRecolorType pictureRecolorType)
        {
            switch (pictureRecolorType)
            {
                case Zaldaren.DataModel.Enums.PictureRecolorType.Custom:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureRecolorType.None:
                    return Resources.NoRecolor;

                case Zaldaren.DataModel.Enums.PictureRecolorType.Color:
                    return Resources.ColorModes;

                case Zaldaren.DataModel.Enums.PictureRecolorType.Dark:
                    return Resources.DarkVariations;

                case Zaldaren.DataModel.Enums.PictureRecolorType.Light:
                    return Resources.LightVariations;
            }
            throw new ArgumentOutOfRangeException("pictureRecolorType");
        }

        /// <summary>
        /// Covers individual recolor choices; None shares the NoRecolor resource with
        /// PictureRecolorType.None, and Default and Custom both return String.Empty.
        /// </summary>
        public static String GetDescription(this PictureRecolor pictureRecolor)
        {
            switch (pictureRecolor)
            {
                case Zaldaren.DataModel.Enums.PictureRecolor.Default:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureRecolor.Custom:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureRecolor.None:
                    return Resources.NoRecolor;

                case Zaldaren.DataModel.Enums.PictureRecolor.Grayscale:
                    return Resources.Grayscale;

                case Zaldaren.DataModel.Enums.PictureRecolor.Sepia:
                    return Resources.Sepia;

                case Zaldaren.DataModel.Enums.PictureRecolor.Washout:
                    return Resources.Washout;

                case Zaldaren.DataModel.Enums.PictureRecolor.BlackAndWhite:
                    return Resources.BlackAndWhite;

                // The dark variations start with BackgroundDark followed by Accent1Dark through
                // Accent6Dark, each read from its same-named resource.
                case Zaldaren.DataModel.Enums.PictureRecolor.BackgroundDark:
                    return Resources.BackgroundDark;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent1Dark:
                    return Resources.Accent1Dark;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent2Dark:
                    return Resources.Accent2Dark;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent3Dark:
                    return Resources.Accent3Dark;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent4Dark:
                    return Resources.Accent4Dark;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent5Dark:
                    return Resources.Accent5Dark;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent6Dark:
                    return Resources.Accent6Dark;

                // The light variations mirror the dark ones member for member, from
                // BackgroundLight to Accent6Light.
                case Zaldaren.DataModel.Enums.PictureRecolor.BackgroundLight:
                    return Resources.BackgroundLight;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent1Light:
                    return Resources.Accent1Light;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent2Light:
                    return Resources.Accent2Light;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent3Light:
                    return Resources.Accent3Light;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent4Light:
                    return Resources.Accent4Light;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent5Light:
                    return Resources.Accent5Light;

                case Zaldaren.DataModel.Enums.PictureRecolor.Accent6Light:
                    return Resources.Accent6Light;
            }
            throw new ArgumentOutOfRangeException("pictureRecolor");
        }

        /// <summary>
        /// Picture style levels use the same Increase/Decrease naming as contrast and the same
        /// Lighter/Darker resources; None, not Default, is the empty-text member here alongside
        /// Custom.
        /// </summary>
        public static String GetDescription(this PictureStyleType pictureStyleType)
        {
            switch (pictureStyleType)
            {
                case Zaldaren.DataModel.Enums.PictureStyleType.None:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureStyleType.Custom:
                    return String.Empty;

                case Zaldaren.DataModel.Enums.PictureStyleType.Increase40:
                    // Increase40 returns Lighter40, so the top style level is described with the
                    // same text as brightness Lighter40.
                    return Resources.Lighter40;

                case Zaldaren.DataModel.Enums.PictureStyleType.Increase30:
                    return Resources.Lighter30;

                case Zaldaren.DataModel.Enums.PictureStyleType.Increase20:
                    return Resources.Lighter20;

                case Zaldaren.DataModel.Enums.PictureStyleType.Increase10:
                    return Resources.Lighter10;

                case Zaldaren.DataModel.Enums.PictureStyleType.Normal:
                    return Resources.Normal;

                case Zaldaren.DataModel.Enums.PictureStyleType.Decrease10:
                    return Resources.Darker10;

                case Zaldaren.DataModel.Enums.PictureStyleType.Decrease20:
                    return Resources.Darker20;

                case Zaldaren.DataModel.Enums.PictureStyleType.Decrease30:
                    return Resources.Darker30;

                case Zaldaren.DataModel.Enums.PictureStyleType.Decrease40:
                    return Resources.Darker40;
            }
            // As in the other four methods, an unlisted value throws rather than returning empty
            // text, so adding a member to any of these enums needs a matching case.
            throw new ArgumentOutOfRangeException("pictureStyleType");
        }
    }
}
