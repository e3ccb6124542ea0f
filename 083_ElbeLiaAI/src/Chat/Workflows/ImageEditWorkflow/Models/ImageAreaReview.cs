/*
 * Holds a reviewer's structured verdict on one or more tries at an area edit: the mistakes in the
 * best try, why they happened, a rewritten instruction, which try is best, and an optional
 * corrected focus. The Description texts state each field's meaning and when it should be empty.
 * JsonPropertyOrder puts Mistakes (-2) and then Cause (-1) ahead of the other properties, which
 * keep the default order 0, when System.Text.Json serializes it.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

/// <summary>
/// Best is 1, and Focus and Cause are null, whenever the constructor is called without them.
/// </summary>
internal sealed record ImageAreaReview(
    [property: JsonPropertyOrder(-2)]
    [property: Description("""
        Each mistake the image model made in the best try, most noticeable first, at most five, each one short sentence saying what and where, such as "the girl's neck is stretched and twisted" or "posts of the fence still show behind the bench". Empty when the best try looks right.
        """)]
    IReadOnlyList<string> Mistakes,
    [property: Description("""
        Empty when Mistakes is empty. Otherwise the whole instruction to make the edit again with, in English, rewritten so the image model avoids every mistake. Refer to the area only as the instruction reviewed does.
        """)]
    string Instruction,
    [property: Description("""
        Which try is best, by its number from 1, in the order the tries are given: the one that does what was asked with the fewest and smallest mistakes. 1 when there is only one.
        """)]
    int Best = 1,
    [property: Description("""
        Usually empty. Only when the best try is too sharp or too blurred because the focus the image model was told is wrong, such as "sharp" for someone added among people who are out of focus: the right focus for the next round, "sharp", "blurred", or "either".
        """)]
    string? Focus = null,
    [property: JsonPropertyOrder(-1)]
    [property: Description("""
        Empty when Mistakes is empty. Otherwise why the image model made those mistakes, in a sentence or two: which words of its instruction it could take another way or could not follow, and what in the picture misled it, such as "'the black office chair' also fits the chair the woman sits in outside the masked area, so the man was drawn there and cut away".
        """)]
    string? Cause = null
)
{
    // A retry is only worthwhile with both a mistake and an instruction to retry with, so a null
    // or empty list or a blank Instruction makes this false; for example, Mistakes ["the neck is
    // stretched"] with Instruction "" gives false.
    public bool HasMistakes =>
        Mistakes is { Count: > 0 }
        && !string.IsNullOrWhiteSpace(Instruction);
}
