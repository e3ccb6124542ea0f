using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the ArrowType values.
    /// </summary>
    public static class ArrowTypeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this ArrowType arrowType)
        {
            return arrowType switch
            {
                ArrowType.Default => Resources.ArrowTypeDefault,
                ArrowType.None => Resources.ArrowTypeNone,
                ArrowType.Arrow => Resources.ArrowTypeArrow,
                ArrowType.OpenArrow => Resources.ArrowTypeOpenArrow,
                ArrowType.StealthArrow => Resources.ArrowTypeStealthArrow,
                ArrowType.DiamondArrow => Resources.ArrowTypeDiamondArrow,
                ArrowType.OvalArrow => Resources.ArrowTypeOvalArrow,
                _ => throw new ArgumentOutOfRangeException(nameof(arrowType))
            };
        }
    }
}
