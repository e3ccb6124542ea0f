/*
 * Builds the detail text for a created-question row. It writes an optional localized question-type
 * line, then a sources line that groups named sources by name and lists numbered shape links under
 * each. The first Build maps source unique keys to project item GUIDs through the helper and
 * passes a lookup delegate to the second, which does all formatting.
 */
using MessagePack;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Variables;

namespace ElbeLia.AI.Chat.Tools.Quiz;

/// <summary>
/// Builds shared <c>QuizQuestionResultItem.Details</c> for “question created” rows from a question type
/// display name and tool-supplied sources.
/// </summary>
internal static class QuizCreatedRowDetailBuilder
{
    public static string Build(
        string questionTypeDisplayName,
        ProjectModelHelper projectModelHelper,
        IReadOnlyList<ChatReference> sources)
    {
        // If sources or the helper is null, the lookup finds nothing, so every source resolves to
        // no GUID and the sources line is left out.
        var sourceUniqueKeys = (sources ?? [])
            .Select(source => source?.UniqueKey)
            .Where(uniqueKey => !string.IsNullOrWhiteSpace(uniqueKey))
            .ToArray();
        var sourceItems = projectModelHelper?.GetProjectItemInfo(sourceUniqueKeys);

        return Build(
            questionTypeDisplayName,
            sources,
            uniqueKey => sourceItems?.GetValueOrDefault(uniqueKey)?.Guid);
    }

    public static string Build(
        string questionTypeDisplayName,
        IReadOnlyList<ChatReference> sources,
        Func<string?, Guid?> resolveSourceGuid)
    {
        using var lines = new StringWriter(CultureInfo.InvariantCulture);
        if (!string.IsNullOrWhiteSpace(questionTypeDisplayName))
        {
            lines.WriteLine(string.Format(
                CultureInfo.CurrentCulture,
                ElbeLia.AI.Properties.Resources.QuizCreatedRowQuestionTypeFormat,
                questionTypeDisplayName));
        }

        var sourceByGuid = new List<(string Name, Guid Guid)>();
        foreach (var source in sources ?? [])
        {
            var guid = resolveSourceGuid?.Invoke(source?.UniqueKey);
            // A source is skipped when no GUID resolves, the GUID is empty, or its name is blank;
            // a null resolver skips them all.
            if (!guid.HasValue || guid.Value == Guid.Empty || string.IsNullOrWhiteSpace(source?.Name))
            {
                continue;
            }

            sourceByGuid.Add((source.Name, guid.Value));
        }

        if (sourceByGuid.Count > 0)
        {
            // Groups keep the order in which each name first appears, and names are compared
            // case-sensitively. For example, sources A, B, A give "A (1, 2), B (1)", with link
            // numbers restarting for each name.
            var slides = sourceByGuid
                .GroupBy(source => source.Name)
                .Select(group => new
                {
                    Label = group.Key,
                    Guids = group.Select(source => source.Guid).ToList()
                })
                .ToList();

            // The blank line sets the sources apart from the type line and is written only
            // when a type line was written.
            if (!string.IsNullOrWhiteSpace(questionTypeDisplayName))
            {
                lines.WriteLine();
            }
            lines.Write(ElbeLia.AI.Properties.Resources.QuizCreatedRowSourcesLabel);
            lines.Write(" ");
            lines.Write(string.Join(", ", slides.Select(slide =>
            {
                // Only the name is sanitized for inline Markdown; each GUID goes into a link built
                // by the reference builder.
                var safeLabel = VariableMarkdownSanitizer.SanitizeForMarkdownInline(slide.Label);
                var links = string.Join(
                    ", ",
                    slide.Guids.Select((id, index) =>
                        ElbeLia.AI.Chat.Tools.References.NavigateReferenceMarkdownBuilder.BuildShapeLinkMarkdown(
                            $"{index + 1}",
                            id)));
                return $"{safeLabel} ({links})";
            })));
        }

        // TrimEnd drops the trailing newline when only a type line was written, and yields empty
        // text when neither part applies.
        return lines.ToString().TrimEnd();
    }
}
