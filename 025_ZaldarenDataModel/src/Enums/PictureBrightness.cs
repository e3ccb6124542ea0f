using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the brightness options for pictures.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureBrightness
    {
        /// <summary>
        /// Default brightness (no change).
        /// </summary>
        [PictureBrightnessAttribute(int.MaxValue)]
        Default = 0,

        /// <summary>
        /// Custom brightness.
        /// </summary>
        Custom = 1,

        /// <summary>
        /// Lighter by 40%.
        /// </summary>
        [PictureBrightnessAttribute(40)]
        Lighter40 = 2,

        /// <summary>
        /// Lighter by 30%.
        /// </summary>
        [PictureBrightnessAttribute(30)]
        Lighter30 = 3,

        /// <summary>
        /// Lighter by 20%.
        /// </summary>
        [PictureBrightnessAttribute(20)]
        Lighter20 = 4,

        /// <summary>
        /// Lighter by 10%.
        /// </summary>
        [PictureBrightnessAttribute(10)]
        Lighter10 = 5,

        /// <summary>
        /// Normal brightness.
        /// </summary>
        [PictureBrightnessAttribute(0)]
        Normal = 6,

        /// <summary>
        /// Darker by 10%.
        /// </summary>
        [PictureBrightnessAttribute(-10)]
        Darker10 = 7,

        /// <summary>
        /// Darker by 20%.
        /// </summary>
        [PictureBrightnessAttribute(-20)]
        Darker20 = 8,

        /// <summary>
        /// Darker by 30%.
        /// </summary>
        [PictureBrightnessAttribute(-30)]
        Darker30 = 9,

        /// <summary>
        /// Darker by 40%.
        /// </summary>
        [PictureBrightnessAttribute(-40)]
        Darker40 = 10
    }
}
