/*
 * Decides whether the writer capability is on by checking the current agency for an agent named
 * with the writer's id.
 */
using Zaldaren;
using System;
using System.Linq;

using ElbeLia.AI.Chat.Agents;

namespace ElbeLia.AI.Chat.Tools.Writer {
using Agent = ElbeLia.AI.Chat.Agents.Agent;
  internal static class WriterCapability {
    public static bool IsActive(IAgencyManager agencyManager) => IsActive(agencyManager?.CurrentAgency);

    /// <summary>
    /// A null agency or agent list counts as inactive.
    /// </summary>
    public static bool IsActive(Agency agency) => agency?.Agents?.Any(IsWriterAgent) == true;

    public static bool IsWriterAgent(Agent agent) =>
      String.Equals(agent?.Name, KnownAgent.Writer.GetIdAttribute(), StringComparison.OrdinalIgnoreCase);
  }
}
