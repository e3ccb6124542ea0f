/*
 * Renders variable usage descriptions as markdown, one title per paragraph, with blank lines
 * between them and trailing whitespace trimmed. A title becomes a command link to
 * NavigateVariableReference when it has a navigation target, and plain sanitized text otherwise.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal static class VariableUsageMarkdownBuilder
{
    internal const string NavigateVariableReferenceCommandName = "NavigateVariableReference";

    public static string BuildMarkdown(IReadOnlyList<VariableUsageDescription> descriptions)
    {
        // Null or empty input returns an empty string rather than blank lines.
        if (descriptions is null || descriptions.Count == 0)
        {
            return string.Empty;
        }

        using var writer = new StringWriter(CultureInfo.InvariantCulture);

        foreach (VariableUsageDescription description in descriptions)
        {
            writer.WriteLine(BuildTitleMarkdown(description));
            writer.WriteLine();
        }

        return writer.ToString().TrimEnd();
    }

    public static string BuildTitleMarkdown(VariableUsageDescription description)
    {
        var title = description.ShortTitle ?? string.Empty;

        // Entries marked as other, entries with no navigation kind and entries with an empty
        // target id are not navigable and stay plain text.
        if (description.IsOther || description.NavigationKind == VariableUsageNavigationTargetKind.None ||
            description.NavigationTargetId == Guid.Empty)
        {
            return VariableMarkdownSanitizer.SanitizeForMarkdownInline(title);
        }

        var label = VariableMarkdownSanitizer.SanitizeForMarkdownLinkLabel(title);
        // Every navigable kind other than Shape is written as trigger.
        var kind = description.NavigationKind == VariableUsageNavigationTargetKind.Shape
            ? "shape"
            : "trigger";

        // Avoid leading "-" because some markdown renderers treat it as a list marker and strip
        // the token arguments (producing messages like "navigate to _ _").
        var queryArgs = $"?kind={kind}&id={description.NavigationTargetId:D}";

        if (description.NavigationContextId != Guid.Empty)
        {
            // The context id is added only when it is set; e.g. a shape link with a context yields
            // ?kind=shape&id=<guid>&context=<guid>, with each guid in hyphenated D form.
            queryArgs += $"&context={description.NavigationContextId:D}";
        }

        return string.Format(
            CultureInfo.InvariantCulture,
            "[{0}](command:{1}{2})",
            label,
            NavigateVariableReferenceCommandName,
            queryArgs);
    }
}
