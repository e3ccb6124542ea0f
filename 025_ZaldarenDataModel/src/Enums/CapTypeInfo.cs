using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the CapType values.
    /// </summary>
    public static class CapTypeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this CapType capType)
        {
            return capType switch
            {
                CapType.Default => Resources.CapTypeDefault,
                CapType.Square => Resources.CapTypeSquare,
                CapType.Round => Resources.CapTypeRound,
                CapType.Flat => Resources.CapTypeFlat,
                _ => throw new ArgumentOutOfRangeException(nameof(capType))
            };
        }
    }
}
