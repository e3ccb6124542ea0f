using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the style types for pictures.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureStyleType
    {
        /// <summary>
        /// No style applied.
        /// </summary>
        None = 0,

        /// <summary>
        /// Custom style type.
        /// </summary>
        Custom = 1,

        /// <summary>
        /// Style type with 40% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(40)]
        Increase40 = 2,

        /// <summary>
        /// Style type with 30% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(30)]
        Increase30 = 3,

        /// <summary>
        /// Style type with 20% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(20)]
        Increase20 = 4,

        /// <summary>
        /// Style type with 10% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(10)]
        Increase10 = 5,

        /// <summary>
        /// Normal style type.
        /// </summary>
        [PictureStyleTypeAttribute(0)]
        Normal = 6,

        /// <summary>
        /// Style type with -10% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(-10)]
        Decrease10 = 7,

        /// <summary>
        /// Style type with -20% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(-20)]
        Decrease20 = 8,

        /// <summary>
        /// Style type with -30% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(-30)]
        Decrease30 = 9,

        /// <summary>
        /// Style type with -40% effectiveness.
        /// </summary>
        [PictureStyleTypeAttribute(-40)]
        Decrease40 = 10
    }
}
