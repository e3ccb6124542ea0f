/*
 * Defines six ordered cognitive levels, each with a Description giving the test for that level.
 * Members take default values by position, so Remember is 0 and Create is 5; comparing values
 * orders levels, and reordering or inserting members shifts every stored number.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;

/// <summary>
/// The Bloom's Taxonomy level a question is designed to exercise, lowest to highest.
/// </summary>
internal enum BloomsLevel
{
    [Description("Recalling facts, terms, or definitions as stated, with no transformation.")]
    Remember,

    [Description("Restating or explaining meaning in different words, or recognizing an example of a concept.")]
    Understand,

    [Description("Using a rule, procedure, or concept to resolve a concrete situation.")]
    Apply,

    [Description("Separating information into parts to identify relationships, causes, contrasts, or inconsistencies.")]
    Analyze,

    [Description("Judging or choosing between options against stated criteria, and justifying the choice.")]
    Evaluate,

    [Description("Combining elements into a plan, design, or argument that is new to the learner.")]
    Create
}
