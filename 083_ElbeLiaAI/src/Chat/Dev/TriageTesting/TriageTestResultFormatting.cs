/*
 * Renders a single triage result row either as a plain-text details panel or as a Markdown
 * section. FormatDetailsPanel picks the layout: null and unrun rows give an empty string, skipped
 * rows get a panel with a Reason block, and rows with a result get a Summary block plus optional
 * Failure details and Tooltip blocks. The tooltip is included only when it adds text not already
 * shown as the detail or the failure details. Both panels trim trailing newlines, so callers
 * receive no final blank line.
 */
using System.IO;
using System;
using System.Text;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

internal static class TriageTestResultFormatting
{
    public static string FormatDetailsPanel(TriageTestResultRow? row)
    {
        if (row is null)
        {
            return string.Empty;
        }

        // Skipped is checked before Passed, so a skipped row whose Passed is null still gets a
        // panel.
        if (row.Skipped)
        {
            return FormatSkippedDetailsPanel(row);
        }

        // A row that was neither skipped nor run has no result to show.
        if (row is not { Passed: not null })
        {
            return string.Empty;
        }

        var body = new StringBuilder();
        body.AppendLine(row.CaseName);
        body.AppendLine($"Outcome: {row.OutcomeDisplay}");
        body.AppendLine();
        body.AppendLine("Prompt:");
        body.AppendLine(string.IsNullOrWhiteSpace(row.Prompt) ? "(empty)" : row.Prompt);
        body.AppendLine();
        body.AppendLine("Summary:");
        body.AppendLine(string.IsNullOrWhiteSpace(row.Detail) ? "(none)" : row.Detail);

        AppendOptionalBlock(body, "Failure details:", row.FailureDetails);
        if (ShouldIncludeTooltip(row))
        {
            AppendOptionalBlock(body, "Tooltip:", row.DetailTooltip);
        }

        return body.ToString().TrimEnd();
    }

    static string FormatSkippedDetailsPanel(TriageTestResultRow row)
    {
        var body = new StringBuilder();
        body.AppendLine(row.CaseName);
        body.AppendLine($"Outcome: {GetSkippedOutcomeLabel(row.Detail)}");
        body.AppendLine();
        body.AppendLine("Prompt:");
        body.AppendLine(string.IsNullOrWhiteSpace(row.Prompt) ? "(empty)" : row.Prompt);
        body.AppendLine();
        body.AppendLine("Reason:");
        body.AppendLine(string.IsNullOrWhiteSpace(row.Detail) ? "(none)" : row.Detail);

        // Unlike the result panel, this shows the tooltip whenever it is non-blank, even if it
        // equals the Detail text.
        AppendOptionalBlock(body, "Tooltip:", row.DetailTooltip);

        return body.ToString().TrimEnd();
    }

    /// <summary>
    /// Prompt and Detail lines are written even when empty. The final blank line separates
    /// consecutive case sections.
    /// </summary>
    public static void AppendCaseMarkdown(StringBuilder builder, TriageTestResultRow row)
    {
        builder.AppendLine($"### {row.CaseName}");
        builder.AppendLine($"- Outcome: {row.OutcomeDisplay}");
        builder.AppendLine($"- Suite: {Path.GetFileName(row.SuiteFullPath)}");
        builder.AppendLine($"- Prompt: {row.Prompt}");
        builder.AppendLine($"- Detail: {row.Detail}");
        if (!string.IsNullOrWhiteSpace(row.FailureDetails))
        {
            builder.AppendLine($"- Failure details: {row.FailureDetails}");
        }

        if (ShouldIncludeTooltip(row))
        {
            builder.AppendLine($"- Detail tooltip: {row.DetailTooltip}");
        }

        builder.AppendLine();
    }

    /// <summary>
    /// Comparisons are ordinal, so a tooltip that differs only in case from the detail is still
    /// included.
    /// </summary>
    static bool ShouldIncludeTooltip(TriageTestResultRow row) =>
        !string.IsNullOrWhiteSpace(row.DetailTooltip) &&
        !string.Equals(row.DetailTooltip, row.Detail, StringComparison.Ordinal) &&
        !string.Equals(row.DetailTooltip, row.FailureDetails, StringComparison.Ordinal);

    /// <summary>
    /// Blank or null bodies add nothing, including no heading. Otherwise a blank line precedes the
    /// heading.
    /// </summary>
    static void AppendOptionalBlock(StringBuilder builder, string heading, string? body)
    {
        if (string.IsNullOrWhiteSpace(body))
        {
            return;
        }

        builder.AppendLine();
        builder.AppendLine(heading);
        builder.AppendLine(body);
    }

    /// <summary>
    /// The disabled phrase is tested first, so a detail containing both phrases is labelled as
    /// disabled. The returned label drops the phrase's trailing period.
    /// </summary>
    static string GetSkippedOutcomeLabel(string? detail)
    {
        if (!string.IsNullOrWhiteSpace(detail) &&
            detail.Contains("Skipped (agent disabled in agency).", StringComparison.Ordinal))
        {
            return "Skipped (agent disabled in agency)";
        }

        if (!string.IsNullOrWhiteSpace(detail) &&
            detail.Contains("Skipped (agent not in agency).", StringComparison.Ordinal))
        {
            return "Skipped (agent not in agency)";
        }

        return "Skipped";
    }
}
