using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

/// <summary>
///     Surfaces triage coverage gaps for enabled agents. Each agent needs both a stay case (starting agent matches the
///     expected agent) and a switch case (starting agent differs from the expected agent).
/// </summary>
internal static class TriageTestCoverage
{
    /// <summary>
    ///     Returns enabled agent names that lack a full stay/switch pair; empty when coverage is complete or vacuous.
    /// </summary>
    public static IReadOnlyList<string> GetTriageCoverageGaps(
        IEnumerable<string>? enabledAgentNames,
        IEnumerable<TriageTestCase>? cases)
    {
        // With no cases at all nothing is reported, even when agents are enabled.
        List<TriageTestCase> allCases = cases is null ? [] : cases.ToList();
        if (allCases.Count == 0)
        {
            return [];
        }

        // Agent names are de-duplicated and sorted case-insensitively, so the gap list has a
        // stable order and one entry per agent.
        List<string> enabledAgents = enabledAgentNames is null
            ? []
            : enabledAgentNames
                .Where(static name => !string.IsNullOrWhiteSpace(name))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(static name => name, StringComparer.OrdinalIgnoreCase)
                .ToList();

        if (enabledAgents.Count == 0)
        {
            return [];
        }

        List<string> gaps = [];
        foreach (string agentName in enabledAgents)
        {
            // Cases are grouped by starting agent, so a switch case counts toward the agent it
            // leaves, not the one it reaches.
            List<TriageTestCase> agentCases = allCases
                .Where(testCase => NamesEqual(testCase.StartingAgentName, agentName))
                .ToList();

            // Names compare trimmed and case-insensitively; a case with a null expected agent
            // counts as a switch unless its starting agent is also null.
            bool hasStayCase = agentCases.Any(testCase => NamesEqual(testCase.StartingAgentName, testCase.ExpectedAgentName));
            bool hasSwitchCase = agentCases.Any(testCase => !NamesEqual(testCase.StartingAgentName, testCase.ExpectedAgentName));

            if (hasStayCase && hasSwitchCase)
            {
                continue;
            }

            string? missing = (hasStayCase, hasSwitchCase) switch
            {
                (false, false) => "missing stay, switch",
                (false, true) => "missing stay",
                (true, false) => "missing switch",
                _ => null
            };

            if (missing is not null)
            {
                gaps.Add($"{agentName} ({missing})");
            }
        }

        return gaps;
    }

    /// <summary>Formats coverage gaps as a single warning line.</summary>
    public static string FormatCoverageWarning(IReadOnlyList<string>? gaps)
    {
        if (gaps is null || gaps.Count == 0)
        {
            return string.Empty;
        }

        return "Triage coverage gaps: " + string.Join("; ", gaps);
    }

    private static bool NamesEqual(string? left, string? right) =>
        string.Equals(left?.Trim(), right?.Trim(), StringComparison.OrdinalIgnoreCase);
}
