using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing recolor options for pictures.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureRecolor
    {
        /// <summary>
        /// Default recolor option.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Custom recolor option.
        /// </summary>
        Custom,

        /// <summary>
        /// No recoloring.
        /// </summary>
        [PictureRecolor(PictureRecolorType.None)]
        None,

        /// <summary>
        /// Grayscale recoloring.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Color)]
        Grayscale,

        /// <summary>
        /// Sepia recoloring.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Color)]
        Sepia,

        /// <summary>
        /// Washout recoloring.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Color)]
        Washout,

        /// <summary>
        /// Black and White recoloring.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Color)]
        BlackAndWhite,

        /// <summary>
        /// Background Dark by 50%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Dark2)]
        BackgroundDark,

        /// <summary>
        /// Accent1 Dark by 50%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent1)]
        Accent1Dark,

        /// <summary>
        /// Accent2 Dark by 50%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent2)]
        Accent2Dark,

        /// <summary>
        /// Accent3 Dark by 50%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent3)]
        Accent3Dark,

        /// <summary>
        /// Accent4 Dark by 50%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent4)]
        Accent4Dark,

        /// <summary>
        /// Accent5 Dark by 50%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent5)]
        Accent5Dark,

        /// <summary>
        /// Accent6 Dark by 50%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent6)]
        Accent6Dark,

        /// <summary>
        /// Background Light by 80%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Dark2)]
        BackgroundLight,

        /// <summary>
        /// Accent1 Light by 80%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent1)]
        Accent1Light,

        /// <summary>
        /// Accent2 Light by 80%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent2)]
        Accent2Light,

        /// <summary>
        /// Accent3 Light by 80%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent3)]
        Accent3Light,

        /// <summary>
        /// Accent4 Light by 80%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent4)]
        Accent4Light,

        /// <summary>
        /// Accent5 Light by 80%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent5)]
        Accent5Light,

        /// <summary>
        /// Accent6 Light by 80%.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent6)]
        Accent6Light
    }
}
