using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElbeLia.AI.Chat.Modes;
using Zaldaren;
using YamlDotNet.Serialization;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// A set of agents with the triage settings that route a prompt to one of them, read from an agency
/// YAML file (<see cref="AgencyYamlSerializer"/>). The known agents are found by their names, the
/// <see cref="KnownAgent"/> Id attributes.
/// </summary>
internal sealed class Agency
{
    public string Name { get; set; }

    public string? Prompt { get; set; }

    public string? InitialMessagePrompt { get; set; }

    public string? RetriageToolDescription { get; set; }

    public string? TriageModel { get; set; }

    public string? TriageFallbackModel { get; set; }

    /// <summary>
    /// 0 or less: triage reads the whole conversation.
    /// </summary>
    public int TriageMaxMessages { get; set; }

    public bool IsTriageByModeEnabled { get; set; }

    public List<Agent> Agents { get; set; } = [];

    public List<TriageConflictPrompt> TriageConflictPrompts { get; set; } = [];

    public List<AgencyFeature> Features { get; set; } = [];

    /// <summary>
    /// The triage mode the chat is in; null or blank is the normal mode.
    /// </summary>
    [YamlIgnore]
    public string? CurrentTriageMode { get; set; }

    /// <summary>
    /// The file the agency was read from; null for an agency that was never saved.
    /// </summary>
    [YamlIgnore]
    public string? SourceFilePath { get; set; }

    [YamlIgnore]
    public Agent? SelectedAgent { get; set; }

    [YamlIgnore]
    public Agent? FallbackAgent => FindKnownAgent(KnownAgent.FallbackAndHelp);

    [YamlIgnore]
    public Agent? ModeGuideAgent => FindKnownAgent(KnownAgent.ModeGuide);

    /// <summary>
    /// True when triage by mode is on and the chat is in a mode other than the normal one: triage then
    /// routes only to the agents of that mode.
    /// </summary>
    [YamlIgnore]
    public bool IsConstrainedTriageMode =>
        IsTriageByModeEnabled && !string.IsNullOrWhiteSpace(CurrentTriageMode) && !TriageModesHelper.IsNormal(CurrentTriageMode);

    public static bool IsFallbackAndHelpAgent(Agent? agent) => IsKnownAgent(agent, KnownAgent.FallbackAndHelp);

    public static bool IsModeGuideAgent(Agent? agent) => IsKnownAgent(agent, KnownAgent.ModeGuide);

    public static bool IsModeSwitcherAgent(Agent? agent) => IsKnownAgent(agent, KnownAgent.ModeSwitcher);

    private static bool IsKnownAgent(Agent? agent, KnownAgent knownAgent) =>
        agent != null && string.Equals(agent.Name, knownAgent.GetIdAttribute(), StringComparison.OrdinalIgnoreCase);

    public Agent? FindKnownAgent(KnownAgent knownAgent) =>
        knownAgent == KnownAgent.None ? null : Agents?.FirstOrDefault(a => IsKnownAgent(a, knownAgent));

    /// <summary>
    /// The current mode's canonical name (a <see cref="KnownTriageMode"/> member); the normal mode when
    /// none is set or the set one is unknown.
    /// </summary>
    public string GetCurrentModeId() =>
        TriageModesHelper.TryNormalize(CurrentTriageMode, out var canonical) ? canonical : TriageModesHelper.NormalMode;

    /// <summary>
    /// A mode can be switched to when it is a known mode and an agent describes it in its triage modes;
    /// the normal mode always can. Only the mode switcher may switch the mode guide's modes back to normal
    /// once a constrained mode is on.
    /// </summary>
    public bool IsSwitchableMode(string mode, bool fromSwitcher)
    {
        if (!TriageModesHelper.TryNormalize(mode, out var canonical))
            return false;
        if (TriageModesHelper.IsNormal(canonical))
            return fromSwitcher || !IsConstrainedTriageMode;
        return GetTriageAgents().Any(a => AgentHasMode(a, canonical));
    }

    /// <summary>
    /// The enabled agents triage may pick: those that do not opt out (<see cref="Agent.CanTriage"/>) and,
    /// in a constrained mode, those whose triage modes name that mode.
    /// </summary>
    public List<Agent> GetTriageAgents()
    {
        var agents = (Agents ?? []).Where(a => a != null && a.IsEnabled && a.CanTriage != false);
        if (IsConstrainedTriageMode)
        {
            var mode = GetCurrentModeId();
            agents = agents.Where(a => AgentHasMode(a, mode));
        }
        return agents.ToList();
    }

    /// <summary>
    /// The agency's triage prompt supplements: each agent's triage prompt and each conflict prompt, by
    /// ascending weight (unset weights count as the default), agents' before conflicts' at equal weight.
    /// </summary>
    public string BuildTriagePrompt()
    {
        var supplements = new List<(int Weight, int Kind, string Text)>();
        foreach (var agent in GetTriageAgents())
        {
            if (string.IsNullOrWhiteSpace(agent.AgentTriagePrompt))
                continue;
            var text = agent.AgentTriagePrompt!.Trim();
            if ((agent.IncludeTriageModeNames || agent.IncludeTriageModeAgents) && GetModeDescription(agent, GetCurrentModeId()) is { } modeDescription)
            {
                text += Environment.NewLine + (agent.IncludeTriageModeAgents
                    ? $"{agent.Name} in {GetCurrentModeId()}: {modeDescription}"
                    : GetCurrentModeId());
            }
            supplements.Add((TriagePromptComposition.GetEffectiveWeight(agent.AgentTriagePromptWeight), TriagePromptComposition.AgentTriagePromptSupplementKind, text));
        }

        foreach (var conflictPrompt in TriageConflictPrompts ?? [])
        {
            if (conflictPrompt == null || string.IsNullOrWhiteSpace(conflictPrompt.Text))
                continue;
            supplements.Add((TriagePromptComposition.GetEffectiveWeight(conflictPrompt.Weight), TriagePromptComposition.ConflictPromptSupplementKind, conflictPrompt.Text!.Trim()));
        }

        var builder = new StringBuilder(Prompt?.Trim() ?? string.Empty);
        foreach (var supplement in supplements.OrderBy(s => s.Weight).ThenBy(s => s.Kind))
        {
            if (builder.Length > 0)
                builder.AppendLine().AppendLine();
            builder.Append(supplement.Text);
        }
        return builder.ToString();
    }

    /// <summary>
    /// The enabled agents' names and descriptions with their suggested prompts (one a line).
    /// </summary>
    public List<AgentDescription> GetAgentDescriptions() => DescribeAgents(GetTriageAgents());

    /// <summary>
    /// The agents of the current mode, of the normal mode and of every other mode that an agent names.
    /// </summary>
    public AgentDescriptionsCatalog GetAgentDescriptionsCatalog()
    {
        var enabled = (Agents ?? []).Where(a => a != null && a.IsEnabled && a.CanTriage != false).ToList();
        var currentModeId = GetCurrentModeId();
        var normal = new ModeAgentDescriptions(TriageModesHelper.NormalMode, TriageModesHelper.Localize(TriageModesHelper.NormalMode), DescribeAgents(enabled));
        var otherModes = Enum.GetNames(typeof(KnownTriageMode))
            .Where(m => !TriageModesHelper.IsNormal(m) && !string.Equals(m, currentModeId, StringComparison.OrdinalIgnoreCase))
            .Select(m => new ModeAgentDescriptions(m, TriageModesHelper.Localize(m), DescribeAgents(enabled.Where(a => AgentHasMode(a, m)))))
            .Where(m => m.Agents.Count > 0)
            .ToList();
        return new AgentDescriptionsCatalog(currentModeId, TriageModesHelper.Localize(currentModeId), GetAgentDescriptions(), normal, otherModes);
    }

    /// <summary>
    /// The Modes system message: the current chat mode and every mode with agents, each with the capability
    /// lines of its agents when includeAgents is set.
    /// </summary>
    public string CreateTriageModeContext(bool includeAgents)
    {
        var catalog = GetAgentDescriptionsCatalog();
        var builder = new StringBuilder();
        builder.Append("Modes (current: ").Append(catalog.CurrentMode).Append(", modeId ").Append(catalog.CurrentModeId).Append("):");
        foreach (var mode in new[] { catalog.NormalMode }.Concat(catalog.OtherModes))
        {
            builder.AppendLine().Append("- ").Append(mode.Mode).Append(" (modeId ").Append(mode.ModeId).Append(')');
            if (!includeAgents)
            {
                continue;
            }

            foreach (var agent in mode.Agents)
            {
                builder.AppendLine().Append("  - ").Append(agent.Name).Append(": ").Append(agent.Description);
            }
        }

        return builder.ToString();
    }

    public override string ToString() => Name;

    private static List<AgentDescription> DescribeAgents(IEnumerable<Agent> agents) =>
        agents.Select(a => new AgentDescription(a.Name, a.Description)
        {
            SuggestedPrompts = string.IsNullOrWhiteSpace(a.SuggestedPrompts)
                ? null
                : a.SuggestedPrompts!.Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries)
                    .Where(p => !string.IsNullOrWhiteSpace(p))
                    .Select(p => new SuggestedPrompt(p))
                    .ToList()
        }).ToList();

    private static bool AgentHasMode(Agent agent, string mode) => GetModeDescription(agent, mode) != null;

    /// <summary>
    /// An agent's <see cref="Agent.TriageModes"/> holds one line a mode, "ModeName: narrative".
    /// </summary>
    private static string? GetModeDescription(Agent agent, string mode)
    {
        if (string.IsNullOrWhiteSpace(agent?.TriageModes))
            return null;
        foreach (var line in agent!.TriageModes!.Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries))
        {
            var colon = line.IndexOf(':');
            var name = colon < 0 ? line : line.Substring(0, colon);
            if (string.Equals(name.Trim(), mode, StringComparison.OrdinalIgnoreCase))
                return colon < 0 ? string.Empty : line.Substring(colon + 1).Trim();
        }
        return null;
    }
}
