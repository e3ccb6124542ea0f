/*
 * Serializable kind of principal: a user, a group, or Unknown.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public enum PrincipalType
    {
        Unknown,
        User,
        Group
    }
}
