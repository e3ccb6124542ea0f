/*
 * Turns a variables tool response into a chat result item: the response message becomes the title,
 * and the markdown description depends on the action. A delete lists the deleted names. A usage
 * listing with rows converts each row to a ProjectReference and lets
 * NavigateReferenceMarkdownBuilder render the links, while an empty listing formats a localized
 * no-usages sentence around the variable name. Any other action prints the variable as a bullet
 * list, with names, types and values passed through VariableMarkdownSanitizer first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.References;
using ElbeLia.AI.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.AI.Chat.Tools.Variables.Results;

internal sealed class ProjectVariablesGroupedResultItem : ToolGroupedResultItem
{
    private ProjectVariablesGroupedResultItem(
        bool isSuccess,
        string title,
        string description,
        ResponseType responseType,
        string errorMessage)
        : base(isSuccess, null, title, description, responseType, errorMessage)
    {
    }

    /// <summary>
    /// Public entry point for a successful item; only the private overload takes a success flag and
    /// error text.
    /// </summary>
    public ProjectVariablesGroupedResultItem(string title, string description, ResponseType responseType)
        : this(true, title, description, responseType, null)
    {
    }

    public override bool UsesAnchoredShapeTitleFormatting => false;

    public static ProjectVariablesGroupedResultItem FromResponse(ProjectVariablesToolResponse response, ResponseType responseType)
    {
        // A null Message yields an empty title rather than null.
        var title = response.Message ?? string.Empty;
        // Arm order matters: the guarded ListUsages arm must come before the plain one. A null or
        // empty Usages list (count 0) then falls through to the no-usages text, while three rows,
        // for example, are rendered as links. A null Variable there gives an empty name.
        var description = response.Action switch
        {
            "Delete" => FormatDeleteDescription(response),
            "ListUsages" when (response.Usages?.Count ?? 0) > 0 => FormatUsagesMarkdown(response),
            "ListUsages" => string.Format(
                CultureInfo.CurrentCulture,
                Resources.ProjectVariablesToolNoUsagesFormat,
                VariableMarkdownSanitizer.SanitizeForMarkdownInline(response.Variable?.Name ?? string.Empty)),
            _ => FormatVariableMarkdown(response.Variable)
        };

        return new ProjectVariablesGroupedResultItem(
            isSuccess: true,
            title: title,
            description: description,
            responseType: responseType,
            errorMessage: null);
    }

    private static string FormatUsagesMarkdown(ProjectVariablesToolResponse response)
    {
        var rows = new List<ProjectReference>();
        // The null-forgiving operator holds because FromResponse only calls this when Usages has
        // at least one row.
        rows.AddRange(response.Usages!.Select(ToDescription));
        return References.NavigateReferenceMarkdownBuilder.BuildMarkdown(rows);
    }

    /// <summary>
    /// Each text field is parsed leniently, with enum names matched ignoring case: an unknown
    /// navigation kind becomes None, unparsable Guids become Guid.Empty, group kind defaults to
    /// Scene and entry kind to Other.
    /// </summary>
    private static ProjectReference ToDescription(ProjectVariablesVariableUsageRow row)
    {
        var navigationKind = ProjectReferenceNavigationTargetKind.None;
        if (Enum.TryParse<ProjectReferenceNavigationTargetKind>(row.NavigationKind, ignoreCase: true, out var parsedKind))
        {
            navigationKind = parsedKind;
        }

        var navigationId = Guid.Empty;
        if (Guid.TryParse(row.NavigationId, out var parsedTargetGuid))
        {
            navigationId = parsedTargetGuid;
        }

        var navigationContextId = Guid.Empty;
        if (Guid.TryParse(row.NavigationContextId, out var parsedContextGuid))
        {
            navigationContextId = parsedContextGuid;
        }

        // Location stays null for rows flagged IsOther or lacking a scene name, so such references
        // carry no scene, slide or layer placement.
        ProjectReferenceLocation location = null;
        if (!row.IsOther && !string.IsNullOrWhiteSpace(row.SceneName))
        {
            var sceneId = Guid.Empty;
            if (Guid.TryParse(row.SceneId, out var parsedSceneId))
            {
                sceneId = parsedSceneId;
            }

            var slideId = Guid.Empty;
            if (Guid.TryParse(row.SlideId, out var parsedSlideId))
            {
                slideId = parsedSlideId;
            }

            var layerId = Guid.Empty;
            if (Guid.TryParse(row.LayerId, out var parsedLayerId))
            {
                layerId = parsedLayerId;
            }

            var groupKind = ProjectReferenceGroupKind.Scene;
            if (Enum.TryParse<ProjectReferenceGroupKind>(row.GroupKind, ignoreCase: true, out var parsedGroupKind))
            {
                groupKind = parsedGroupKind;
            }

            location = new ProjectReferenceLocation
            {
                GroupKind = groupKind,
                SceneId = sceneId,
                SceneName = row.SceneName,
                SceneSortIndex = row.SceneSortIndex,
                SlideId = slideId,
                SlideName = row.SlideName,
                SlideSortIndex = row.SlideSortIndex,
                LayerId = layerId,
                LayerName = row.LayerName,
                LayerSortIndex = row.LayerSortIndex,
            };
        }

        var entryKind = ProjectReferenceEntryKind.Other;
        if (Enum.TryParse<ProjectReferenceEntryKind>(row.EntryKind, ignoreCase: true, out var parsedEntryKind))
        {
            entryKind = parsedEntryKind;
        }

        return new ProjectReference
        {
            ShortTitle = row.ShortTitle,
            LayerScopedShortTitle = row.LayerScopedShortTitle,
            DetailLine = row.Detail,
            EntryKind = entryKind,
            IsOther = row.IsOther,
            Location = location,
            NavigationKind = navigationKind,
            NavigationTargetId = navigationId,
            NavigationContextId = navigationContextId,
        };
    }

    /// <summary>
    /// Writes one sanitized name per line, and a null name becomes an empty line. The final TrimEnd
    /// drops the trailing newline, so names a and b give two lines with no newline after b.
    /// </summary>
    private static string FormatDeleteDescription(ProjectVariablesToolResponse response)
    {
        if (response.DeletedNames == null || response.DeletedNames.Count == 0)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        foreach (var name in response.DeletedNames)
        {
            sb.AppendLine(VariableMarkdownSanitizer.SanitizeForMarkdownInline(name ?? string.Empty));
        }

        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Assistant markdown: one bullet per property, the label followed by its value.
    /// Field labels are localized resource strings; they already end with a colon, so we omit extra colons.
    /// </summary>
    /// <param name="v">Variable state after add/update.</param>
    private static string FormatVariableMarkdown(ProjectVariablesVariableRow v)
    {
        if (v == null)
        {
            return string.Empty;
        }

        // Invariant culture fixes number formatting; the labels stay localized because they come
        // from resource strings.
        using var writer = new StringWriter(CultureInfo.InvariantCulture);
        WriteBulletColonLine(writer, DesignResources.NameColon, VariableMarkdownSanitizer.SanitizeForMarkdownInline(v.Name ?? string.Empty));
        WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailTypeColon, VariableMarkdownSanitizer.SanitizeForMarkdownInline(FormatLocalizedVariableDataType(v.DataType)));
        if (v.IsRandom)
        {
            // Random variables show the range instead of Value: RandomMin 1 and RandomMax 6 give
            // 1–6, with an en dash.
            WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailRandomColon, string.Format(CultureInfo.InvariantCulture, "{0}–{1}", v.RandomMin, v.RandomMax));
        }
        else
        {
            WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailValueColon, VariableMarkdownSanitizer.SanitizeForMarkdownInline(v.Value ?? string.Empty));
        }

        // Invariant formatting prints a count such as 1200 without group separators.
        WriteBulletColonLine(writer, Resources.ProjectVariablesToolDetailUsesColon, v.UseCount.ToString(CultureInfo.InvariantCulture));
        return writer.ToString();
    }

    /// <summary>
    /// Trailing spaces on the label are trimmed so exactly one space separates label and value. For
    /// example, label Name: with value score becomes the line - Name: score, ending in a newline.
    /// </summary>
    private static void WriteBulletColonLine(StringWriter writer, string localizedLabelWithColon, string remainderLine)
    {
        writer.Write("- ");
        writer.Write(localizedLabelWithColon.TrimEnd());
        writer.Write(' ');
        writer.WriteLine(remainderLine);
    }

    /// <summary>
    /// Maps <see cref="Zaldaren.Enums.VariableDataType"/> member names to localized descriptions; falls back to the raw name for any other value.
    /// </summary>
    private static string FormatLocalizedVariableDataType(string enumName)
    {
        // Unlike the usage-row parsing, this match is case-sensitive, so text differing only in
        // case falls back to the raw name; null ends as an empty string.
        if (Enum.TryParse<VariableDataType>(enumName, ignoreCase: false, out var parsedDesign))
        {
            return VariableDataTypeInfo.GetDescription(parsedDesign);
        }

        return enumName ?? string.Empty;
    }
}
