/*
 * Turns variable usage descriptions into inline markup in which navigable entries become navigate
 * links. Titles and labels are sanitized before they are embedded, and GUIDs are written in the
 * hyphenated D format with the invariant culture.
 */
using System.Globalization;
using System.IO;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal static class NavigateReferenceMarkdownBuilder
{
    public static string BuildMarkdown(IReadOnlyList<VariableUsageDescription> descriptions)
    {
        // Null or empty input yields an empty string rather than markup.
        if (descriptions is null || descriptions.Count == 0)
            return string.Empty;

        using var writer = new StringWriter(CultureInfo.InvariantCulture);
        foreach (var item in descriptions)
        {
            writer.WriteLine(BuildTitleMarkdown(item));
            writer.WriteLine();
        }

        // Each title is followed by a blank line, so entries A and B give A, a blank line, then B;
        // TrimEnd drops the trailing separator.
        return writer.ToString().TrimEnd();
    }

    public static string BuildTitleMarkdown(VariableUsageDescription description)
    {
        var title = description.ShortTitle ?? string.Empty;
        // Entries marked as other, with no navigation kind, or with an empty target GUID get the
        // sanitized title only, with no link.
        if (description.IsOther || description.NavigationKind == VariableUsageNavigationTargetKind.None ||
            description.NavigationTargetId == Guid.Empty)
        {
            return VariableMarkdownSanitizer.SanitizeForMarkdownInline(title);
        }

        var safeTitle = VariableMarkdownSanitizer.SanitizeForMarkdownInline(title);

        // The context attribute is added only for triggers that have a non-empty context GUID.
        if (description.NavigationKind == VariableUsageNavigationTargetKind.Trigger &&
            description.NavigationContextId != Guid.Empty)
        {
            return FormattableString.Invariant(
                $"<link command=\"navigate\" id=\"{description.NavigationTargetId:D}\" context=\"{description.NavigationContextId:D}\">{safeTitle}</link>");
        }

        return FormattableString.Invariant(
            $"<link command=\"navigate\" id=\"{description.NavigationTargetId:D}\">{safeTitle}</link>");
    }

    public static string BuildShapeLinkMarkdown(string label, Guid shapeGuid)
    {
        var safeLabel = VariableMarkdownSanitizer.SanitizeForMarkdownInline(label);
        return FormattableString.Invariant(
            $"<link command=\"navigate\" id=\"{shapeGuid:D}\">{safeLabel}</link>");
    }
}
