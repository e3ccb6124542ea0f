using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the JoinType values.
    /// </summary>
    public static class JoinTypeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this JoinType joinType)
        {
            return joinType switch
            {
                JoinType.Default => Resources.JoinTypeDefault,
                JoinType.Round => Resources.JoinTypeRound,
                JoinType.Bevel => Resources.JoinTypeBevel,
                JoinType.Miter => Resources.JoinTypeMiter,
                _ => throw new ArgumentOutOfRangeException(nameof(joinType))
            };
        }
    }
}
