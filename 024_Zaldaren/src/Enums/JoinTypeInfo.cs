/*
 * Maps each JoinType to a localized label, with Default giving an empty string. Any unlisted value
 * throws ArgumentOutOfRangeException, so adding a member requires a case here.
 */
using System;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

using Resources = Zaldaren.Properties.Resources;

public static class JoinTypeInfo
{
    public static string GetDescription(this JoinType joinType)
    {
        return joinType switch
        {
            JoinType.Default => string.Empty,
            JoinType.Round => Resources.JoinTypeRound,
            JoinType.Bevel => Resources.JoinTypeBevel,
            JoinType.Miter => Resources.JoinTypeMiter,
            _ => throw new ArgumentOutOfRangeException(nameof(joinType))
        };
    }
}
