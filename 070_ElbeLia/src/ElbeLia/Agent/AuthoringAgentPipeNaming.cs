using System;
using System.Diagnostics;
using System.Linq;

namespace ElbeLia.Agent
{
    /// <summary>
    /// Builds the user-scoped named-pipe name for the Storyline authoring agent.
    ///
    /// The pipe name encodes both the caller's user account and the agent's process id,
    /// so clients running as different users arrive at different pipe names.
    ///
    /// Shape: <c>STORYLINE_AUTHORING_AGENT_&lt;domain&gt;_&lt;user&gt;_&lt;processId&gt;</c>.
    ///
    /// The pipe name is deterministic across processes for the same (domain, user, pid)
    /// triple.
    /// </summary>
    public static class AuthoringAgentPipeNaming
    {
        private const string Prefix = "STORYLINE_AUTHORING_AGENT_";

        public static string GetPipeName(int processId)
        {
            var userDomain = SanitizeSegment(Environment.UserDomainName);
            var userName = SanitizeSegment(Environment.UserName);
            // Example: domain "CORP", user "j.doe", pid 4242 gives
            // STORYLINE_AUTHORING_AGENT_CORP_j_doe_4242.
            return $"{Prefix}{userDomain}_{userName}_{processId}";
        }

        public static string GetPipeNameForCurrentProcess()
        {
            return GetPipeName(Process.GetCurrentProcess().Id);
        }

        private static string SanitizeSegment(string value)
        {
            // Null or empty domain or user names become "na", so the name always keeps its three
            // underscore-separated segments.
            if (string.IsNullOrEmpty(value))
            {
                return "na";
            }

            // Every character that is not a letter or digit becomes '_', so backslashes, dots and
            // spaces in account names cannot add separators. Distinct names can collide: "a.b" and
            // "a-b" both give "a_b".
            return string.Concat(value.Select(c => char.IsLetterOrDigit(c) ? c : '_'));
        }
    }
}
