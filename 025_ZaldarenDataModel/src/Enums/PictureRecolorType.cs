using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{

    /// <summary>
    /// Enum representing recolor types for pictures.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureRecolorType
    {
        /// <summary>
        /// Custom recolor.
        /// </summary>
        Custom,

        /// <summary>
        /// No recoloring.
        /// </summary>
        None,

        /// <summary>
        /// Color recoloring.
        /// </summary>
        Color,

        /// <summary>
        /// Dark recoloring.
        /// </summary>
        Dark,

        /// <summary>
        /// Light recoloring.
        /// </summary>
        Light
    }
}
