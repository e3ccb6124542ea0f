using System;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Defines the valid finish options for Writer sessions
    /// These values MUST match the JS enum values
    /// </summary>
    [Obsolete("Removed in U94, keeping around for backwards compatibility")]
    public enum AiConnectWriterFinishKeys
    {
        /// <summary>
        /// Kept only so older callers still compile.
        /// </summary>
        [ApiString("append")]Append,
        [ApiString("discard")]Discard,
        [ApiString("replace")]Replace,
    }

    /// <summary>
    /// Defines the valid finish options for Writer sessions shown in the session popout.
    /// These values MUST match the JS enum values
    /// </summary>
    public enum AiConnectWriterSessionKeys
    {
        /// <summary>
        /// Abandon and NewSession exist only in this session enum, not in the finish enum.
        /// </summary>
        [ApiString("abandon")]Abandon,
        [ApiString("append")]Append,
        [ApiString("discard")]Discard,
        [ApiString("newSession")]NewSession,
        [ApiString("replace")]Replace,
    }
}
