/*
 * Describes the request for an edit prompt as a list of changes, each tagged by its position, and
 * the answer as an instruction with a transparency flag.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

internal sealed record ImageEditPromptRequest(
    IReadOnlyList<ImageEditPromptChange> Changes
)
{
    /// <summary>The tags of the changes, numbered from 2.</summary>
    public IReadOnlyList<string> ChangeTags => [.. System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(2, Changes.Count), Tag)];

    /// <summary>
    /// With three changes, ChangeTags takes numbers 2, 3 and 4 and gives "&lt;image2&gt;",
    /// "&lt;image3&gt;" and "&lt;image4&gt;".
    /// </summary>
    private static string Tag(int number) => $"<image{number}>";
}

internal sealed record ImageEditPromptChange(
    string Change
);

internal sealed record ImageEditPrompt(
    string Instruction,
    bool Transparent
);
