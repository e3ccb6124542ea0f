using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the contrast levels in pictures.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureContrast
    {
        /// <summary>
        /// Default contrast level.
        /// </summary>
        [PictureContrastAttribute(int.MaxValue)]
        Default = 0,

        /// <summary>
        /// Custom contrast level.
        /// </summary>
        Custom = 1,

        /// <summary>
        /// Increased contrast by 40%.
        /// </summary>
        [PictureContrastAttribute(40)]
        Increase40 = 2,

        /// <summary>
        /// Increased contrast by 30%.
        /// </summary>
        [PictureContrastAttribute(30)]
        Increase30 = 3,

        /// <summary>
        /// Increased contrast by 20%.
        /// </summary>
        [PictureContrastAttribute(20)]
        Increase20 = 4,

        /// <summary>
        /// Increased contrast by 10%.
        /// </summary>
        [PictureContrastAttribute(10)]
        Increase10 = 5,

        /// <summary>
        /// Normal contrast level.
        /// </summary>
        [PictureContrastAttribute(0)]
        Normal = 6,

        /// <summary>
        /// Decreased contrast by 10%.
        /// </summary>
        [PictureContrastAttribute(-10)]
        Decrease10 = 7,

        /// <summary>
        /// Decreased contrast by 20%.
        /// </summary>
        [PictureContrastAttribute(-20)]
        Decrease20 = 8,

        /// <summary>
        /// Decreased contrast by 30%.
        /// </summary>
        [PictureContrastAttribute(-30)]
        Decrease30 = 9,

        /// <summary>
        /// Decreased contrast by 40%.
        /// </summary>
        [PictureContrastAttribute(-40)]
        Decrease40 = 10
    }
}
