using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// Builds the <c>navigate</c> link markup for project content references. Each link renders the
/// reference's short title with a command and the target GUID.
/// </summary>
internal static class NavigateReferenceMarkdownBuilder
{
    /// <summary>
    /// Attribute name on the <c>link</c> element selecting which view a navigate target
    /// should be focused on. Currently the only value written is <see cref="NotesView"/>.
    /// </summary>
    public const string ViewAttributeName = "view";

    /// <summary>
    /// Value of <see cref="ViewAttributeName"/> asking to focus a slide's notes.
    /// </summary>
    public const string NotesView = "notes";

    /// <summary>
    /// Builds one <c>navigate</c> link per reference description, each followed by a blank line.
    /// Returns an empty string when <paramref name="descriptions"/> is null or empty.
    /// </summary>
    public static string BuildMarkdown(IReadOnlyList<ProjectReference>? descriptions)
    {
        if (descriptions == null || descriptions.Count == 0)
        {
            return string.Empty;
        }

        // Invariant culture keeps the written output independent of the current UI culture.
        using var writer = new StringWriter(CultureInfo.InvariantCulture);

        foreach (var description in descriptions)
        {
            writer.WriteLine(BuildTitleMarkdown(description));
            // A blank line after each link keeps every reference as its own paragraph.
            writer.WriteLine();
        }

        // TrimEnd drops the trailing blank line left by the last entry.
        return writer.ToString().TrimEnd();
    }

    /// <summary>
    /// Builds the <c>navigate</c> link markup for a single description: the title wrapped in a
    /// link element whose <c>id</c> is the navigation target's GUID. For trigger descriptions
    /// a <c>context</c> attribute also carries the trigger's own GUID. Descriptions without a
    /// navigation target return the sanitized title unwrapped.
    /// When <paramref name="accessibleName"/> is supplied it is written as a <c>name</c>
    /// attribute.
    /// </summary>
    public static string BuildTitleMarkdown(ProjectReference description, string? accessibleName = null)
    {
        var title = description.ShortTitle ?? string.Empty;
        // Any one of these disables linking: an Other entry, no navigation kind, or an empty
        // target GUID, since a link without a real id cannot navigate.
        if (description.IsOther || description.NavigationKind == ProjectReferenceNavigationTargetKind.None ||
            description.NavigationTargetId == Guid.Empty)
        {
            // No navigation target (e.g. an Other entry) renders as plain text instead of a link.
            return Variables.VariableMarkdownSanitizer.SanitizeForMarkdownInline(title);
        }

        // The title is sanitized before it goes into the link body so its markup characters cannot
        // close or alter the link element.
        var safeTitle = Variables.VariableMarkdownSanitizer.SanitizeForMarkdownInline(title);

        // Attributes are written inside the opening tag, before the title text.
        var attributes = new StringBuilder();

        // Trigger descriptions carry the individual trigger's own GUID as a context.
        if (description.NavigationKind == ProjectReferenceNavigationTargetKind.Trigger &&
            description.NavigationContextId != Guid.Empty)
        {
            // Written only for triggers with a non-empty context; an empty trigger GUID leaves the
            // attribute out rather than writing zeros.
            AppendAttribute(attributes, "context",
                description.NavigationContextId.ToString("D", CultureInfo.InvariantCulture));
        }

        // Slide notes navigate to the slide GUID and rely on the view attribute to focus the
        // notes.
        if (description.NavigationKind == ProjectReferenceNavigationTargetKind.SlideNotes)
        {
            AppendAttribute(attributes, ViewAttributeName, NotesView);
        }

        // Whitespace-only names are skipped so no empty name attribute is written.
        if (!string.IsNullOrWhiteSpace(accessibleName))
        {
            AppendAttribute(attributes, "name", accessibleName);
        }

        // Format D gives the hyphenated GUID form, e.g. 8-4-4-4-12 hex digits, regardless of
        // culture.
        return string.Format(CultureInfo.InvariantCulture,
            "<link command=\"navigate\" id=\"{0:D}\"{1}>{2}</link>", description.NavigationTargetId, attributes,
            safeTitle);
    }

    /// <summary>
    /// Builds a <c>navigate</c> link that focuses a single slide object, for links that do not
    /// carry a <see cref="ProjectReference"/>.
    /// </summary>
    public static string BuildShapeLinkMarkdown(string label, Guid shapeGuid)
    {
        // No empty-GUID check here, unlike the title builder: the caller must supply a real shape
        // GUID or the link gets an empty id.
        var safeLabel = Variables.VariableMarkdownSanitizer.SanitizeForMarkdownInline(label);
        return string.Format(
            CultureInfo.InvariantCulture,
            "<link command=\"navigate\" id=\"{0:D}\">{1}</link>",
            shapeGuid,
            safeLabel);
    }

    // The value is HTML-encoded so quotes and markup characters stay inside the attribute.
    private static void AppendAttribute(StringBuilder attributes, string name, string value)
    {
        attributes.Append(' ').Append(name).Append("=\"").Append(WebUtility.HtmlEncode(value)).Append('"');
    }
}
