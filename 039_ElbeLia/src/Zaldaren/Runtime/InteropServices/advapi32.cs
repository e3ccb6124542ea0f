/*
 * Mirrors Windows security structures and enums for tokens, SIDs and integrity labels so they can
 * be marshaled to and from native calls. The field layouts must keep their native order and sizes.
 */
using System;

namespace Zaldaren.Runtime.InteropServices
{
    /// <remarks>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa379572(v=vs.85).aspx.
    /// </remarks>
    public enum SECURITY_IMPERSONATION_LEVEL
    {
        /// <summary>
        /// Values match the native enum in order; their numeric values must not change.
        /// </summary>
        SecurityAnonymous = 0,
        SecurityIdentification = 1,
        SecurityImpersonation = 2,
        SecurityDelegation = 3
    }

    /// <remarks>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa379595(v=vs.85).aspx.
    /// </remarks>
    public struct SID_AND_ATTRIBUTES
    {
        // PSID psid
        public nint Sid;

        /// <summary>
        /// Holds SID_ATTRIBUTES flags as the raw uint the native struct uses.
        /// </summary>
        public uint Attributes;
    }

    /// <remarks>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa379624(v=vs.85).aspx.
    /// </remarks>
    [Flags]
    public enum SID_ATTRIBUTES : uint
    {
        SE_GROUP_ENABLED = 0x00000004,
        SE_GROUP_ENABLED_BY_DEFAULT = 0x00000002,
        SE_GROUP_INTEGRITY = 0x00000020,
        SE_GROUP_INTEGRITY_ENABLED = 0x00000040,
        /// <summary>
        /// Exceeds int.MaxValue, which is why the enum's underlying type is uint; it sets the two
        /// highest bits.
        /// </summary>
        SE_GROUP_LOGON_ID = 0xC0000000,
        SE_GROUP_MANDATORY = 0x00000001,
        SE_GROUP_OWNER = 0x00000008,
        SE_GROUP_RESOURCE = 0x20000000,
        SE_GROUP_USE_FOR_DENY_ONLY = 0x00000010
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/bb530717(v=vs.85).aspx.
    /// </summary>
    public struct TOKEN_ELEVATION
    {
        /// <summary>
        /// Nonzero means the token is elevated; zero means it is not.
        /// </summary>
        public uint TokenIsElevated;
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/bb530718(v=vs.85).aspx.
    /// </summary>
    public enum TOKEN_ELEVATION_TYPE
    {
        /// <summary>
        /// Numbering starts at 1, so a default value of 0 is not a named member.
        /// </summary>
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull = 2,
        TokenElevationTypeLimited = 3
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/bb530719(v=vs.85).aspx.
    /// </summary>
    public struct TOKEN_MANDATORY_LABEL
    {
        /// <summary>
        /// The Sid in this label points to the integrity level SID of the token.
        /// </summary>
        public SID_AND_ATTRIBUTES Label;
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa379626(v=vs.85).aspx.
    /// </summary>
    public enum TOKEN_TYPE
    {
        /// <summary>
        /// Starts at 1, so an uninitialized value of 0 matches neither member.
        /// </summary>
        TokenPrimary = 1,
        TokenImpersonation = 2
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa379633(v=vs.85).aspx.
    /// </summary>
    public struct TOKEN_USER
    {
        /// <summary>
        /// Sid points to the SID of the user the token belongs to.
        /// </summary>
        public SID_AND_ATTRIBUTES User;
    }
}
