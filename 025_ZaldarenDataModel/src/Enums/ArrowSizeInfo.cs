using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the ArrowSize values.
    /// </summary>
    public static class ArrowSizeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this ArrowSize arrowSize)
        {
            return arrowSize switch
            {
                ArrowSize.Default => Resources.ArrowSizeDefault,
                ArrowSize.Size1 => Resources.ArrowSizeSize1,
                ArrowSize.Size2 => Resources.ArrowSizeSize2,
                ArrowSize.Size3 => Resources.ArrowSizeSize3,
                ArrowSize.Size4 => Resources.ArrowSizeSize4,
                ArrowSize.Size5 => Resources.ArrowSizeSize5,
                ArrowSize.Size6 => Resources.ArrowSizeSize6,
                ArrowSize.Size7 => Resources.ArrowSizeSize7,
                ArrowSize.Size8 => Resources.ArrowSizeSize8,
                ArrowSize.Size9 => Resources.ArrowSizeSize9,
                _ => throw new ArgumentOutOfRangeException(nameof(arrowSize))
            };
        }
    }
}
