/*
 * Builds the grouped-result rows for the project-variables tool from its payload. FromPayload
 * takes the payload's message as the title and chooses the description by the action string. A
 * Delete gives a list of deleted names. A ListUsages gives either navigation markdown built from
 * the usage rows or a localized "no usages" line. Any other action gives a bulleted detail block
 * for one variable. Text taken from the payload goes through VariableMarkdownSanitizer before it
 * enters markdown. The string fields of each usage row are parsed leniently into typed values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools.Variables;

/// <summary>
/// All rows are built as successes with no shape id. No path in this type produces a failed row.
/// </summary>
internal sealed class ProjectVariablesGroupedResultItem : ToolGroupedResultItem
{
    private ProjectVariablesGroupedResultItem(
        bool isSuccess,
        string title,
        string description,
        ResponseType responseType,
        string errorMessage)
        : base(isSuccess, shapeId: null, title, description, responseType, errorMessage)
    {
    }

    public override bool UsesAnchoredShapeTitleFormatting => false;

    public static ProjectVariablesGroupedResultItem FromPayload(ProjectVariablesToolPayload payload, ResponseType responseType)
    {
        string title = payload.Message ?? string.Empty;
        // The action strings are matched exactly and case-sensitively. The guarded ListUsages arm
        // must stay above the unguarded one, or usage lists would never render.
        string description = payload.Action switch
        {
            "Delete" => FormatDeleteDescription(payload),
            "ListUsages" when payload.Usages is { Count: > 0 } =>
                NavigateReferenceMarkdownBuilder.BuildMarkdown(
                    [.. payload.Usages.Select(ToDescription)]),
            "ListUsages" => string.Format(
                CultureInfo.CurrentCulture,
                Resources.ProjectVariablesToolNoUsagesFormat,
                VariableMarkdownSanitizer.SanitizeForMarkdownInline(payload.Variable?.Name ?? string.Empty)),
            _ => FormatVariableMarkdown(payload.Variable)
        };

        return new ProjectVariablesGroupedResultItem(
            isSuccess: true,
            title,
            description,
            responseType,
            errorMessage: null);
    }

    /// <summary>
    /// Lets callers build a successful row directly from a title and description, without a
    /// payload.
    /// </summary>
    public ProjectVariablesGroupedResultItem(string title, string description, ResponseType responseType)
        : this(isSuccess: true, title, description, responseType, errorMessage: null)
    {
    }

    /// <summary>
    /// Every parse here is lenient. A kind that fails to parse becomes None or Other, and an id
    /// that fails becomes Guid.Empty, so one bad row never aborts the whole list.
    /// </summary>
    private static VariableUsageDescription ToDescription(ProjectVariablesVariableUsageRowPayload row)
    {
        VariableUsageNavigationTargetKind navigationKind = VariableUsageNavigationTargetKind.None;
        // Matching ignores case, so "slide" and "Slide" both parse. Enum.TryParse also accepts
        // numeric text.
        if (Enum.TryParse(row.NavigationKind, ignoreCase: true, out VariableUsageNavigationTargetKind parsedNavigationKind))
        {
            navigationKind = parsedNavigationKind;
        }

        Guid navigationTargetId = Guid.Empty;
        if (Guid.TryParse(row.NavigationId, out Guid parsedNavigationId))
        {
            navigationTargetId = parsedNavigationId;
        }

        Guid navigationContextId = Guid.Empty;
        if (Guid.TryParse(row.NavigationContextId, out Guid parsedNavigationContextId))
        {
            navigationContextId = parsedNavigationContextId;
        }

        VariableUsageLocation? location = null;
        // A location is attached only to rows that are not marked as other and that have a
        // non-blank scene name. Every other row has a null Location.
        if (!row.IsOther && !string.IsNullOrWhiteSpace(row.SceneName))
        {
            Guid sceneId = Guid.Empty;
            if (Guid.TryParse(row.SceneId, out Guid parsedSceneId))
            {
                sceneId = parsedSceneId;
            }

            Guid slideId = Guid.Empty;
            if (Guid.TryParse(row.SlideId, out Guid parsedSlideId))
            {
                slideId = parsedSlideId;
            }

            location = new VariableUsageLocation
            {
                SceneId = sceneId,
                SceneName = row.SceneName!,
                SceneSortIndex = row.SceneSortIndex,
                SlideId = slideId,
                SlideName = row.SlideName!,
                SlideSortIndex = row.SlideSortIndex,
                LayerName = row.LayerName
            };
        }

        VariableUsageEntryKind entryKind = VariableUsageEntryKind.Other;
        if (Enum.TryParse(row.EntryKind, ignoreCase: true, out VariableUsageEntryKind parsedEntryKind))
        {
            entryKind = parsedEntryKind;
        }

        return new VariableUsageDescription
        {
            ShortTitle = row.ShortTitle,
            DetailLine = row.Detail,
            EntryKind = entryKind,
            IsOther = row.IsOther,
            Location = location,
            NavigationKind = navigationKind,
            NavigationTargetId = navigationTargetId,
            NavigationContextId = navigationContextId
        };
    }

    private static string FormatDeleteDescription(ProjectVariablesToolPayload payload)
    {
        // Both a null list and an empty list give an empty description.
        if (payload.DeletedNames is not { Count: > 0 })
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        foreach (string name in payload.DeletedNames)
        {
            // Each name goes on its own line, and a null name becomes an empty line.
            _ = sb.AppendLine(VariableMarkdownSanitizer.SanitizeForMarkdownInline(name ?? string.Empty));
        }

        // TrimEnd drops the newline after the last name. For example, ["Score", "Lives"] becomes
        // "Score", a line break, then "Lives".
        return sb.ToString().TrimEnd();
    }

    private static string FormatVariableMarkdown(ProjectVariablesVariableRowPayload? v)
    {
        if (v is null)
        {
            return string.Empty;
        }

        // Invariant culture keeps the numbers written here free of the user's locale formatting.
        using var writer = new StringWriter(CultureInfo.InvariantCulture);
        WriteBulletColonLine(writer, Zaldaren.Design.Properties.Resources.NameColon, VariableMarkdownSanitizer.SanitizeForMarkdownInline(v.Name ?? string.Empty));
        WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailTypeColon, VariableMarkdownSanitizer.SanitizeForMarkdownInline(FormatLocalizedVariableDataType(v.DataType)));

        if (v.IsRandom)
        {
            // Random variables show their range instead of a value. For example, RandomMin 1 and
            // RandomMax 6 render as "1–6".
            WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailRandomColon, string.Format(CultureInfo.InvariantCulture, "{0}–{1}", v.RandomMin, v.RandomMax));
        }
        else
        {
            WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailValueColon, VariableMarkdownSanitizer.SanitizeForMarkdownInline(v.Value ?? string.Empty));
        }

        WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailUsesColon, v.UseCount.ToString(CultureInfo.InvariantCulture));

        // Unlike the delete text, this output keeps the newline after its last bullet.
        return writer.ToString();
    }

    /// <summary>
    /// Writes <c>- </c> plus localized label (typically ends with <c>:</c>), one space, then the remainder and CRLF.
    /// </summary>
    private static void WriteBulletColonLine(StringWriter writer, string localizedLabelWithColon, string remainderLine)
    {
        writer.Write("- ");
        // Trailing whitespace is trimmed from the label so exactly one space separates it from the
        // value. For example, "Name: " with "Score" gives "- Name: Score".
        writer.Write(localizedLabelWithColon.TrimEnd());
        writer.Write(' ');
        writer.WriteLine(remainderLine);
    }

    private static string FormatLocalizedVariableDataType(string? enumName)
    {
        // Matching is case-sensitive. A null or unrecognized name is shown as it was given, or as
        // empty text when null.
        if (Enum.TryParse(enumName, ignoreCase: false, out VariableDataType parsed))
        {
            return VariableDataTypeInfo.GetDescription(parsed);
        }

        return enumName ?? string.Empty;
    }
}
