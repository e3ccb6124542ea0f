/*
 * Two enums name question formats: QuestionRequestTypes, whose members each carry a Description
 * attribute with a prose definition, and QuestionResponseTypes, which is shorter and has no
 * descriptions. The request enum lists matching and sequencing twice, once for drag-and-drop and
 * once for drop-down interaction.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

public enum QuestionRequestTypes
{
    /// <summary>
    /// Any comes first, so it is value 0 and the default of the enum.
    /// </summary>
    [Description(@"The user did not specify, this will pick the best choice for the test")]
    Any,
    [Description(@"Exactly one correct option among several; learner picks a single choice (classic single-select).")]
    Multiple_choice,
    [Description(@"One or more correct options among several; learner may select multiple answers (multi-select).")]
    Multiple_response,
    [Description(@"Learner types specific words or short phrases into blanks embedded in a sentence or paragraph.")]
    Fill_in_the_blank,
    [Description(@"Learner completes blanks by choosing words from a provided list or pool (supplied distractors), not free typing.")]
    Word_bank,
    [Description(@"Learner pairs each item in one set with the correct item in another set using a drag-and-drop interaction.")]
    Matching_drag_drop,
    [Description(@"Learner pairs each item in one set with the correct item in another set using a drop-down interaction.")]
    Matching_drop_down,
    [Description(@"Learner arranges items into the correct order using a drag-and-drop interaction.")]
    Sequence_drag_drop,
    [Description(@"Learner arranges items into the correct order using a drop-down interaction.")]
    Sequence_drop_down,
    [Description(@"Answer is a number; may involve units, ranges, or calculated values rather than text choices.")]
    Numeric,
    [Description("A declarative statement with exactly two choices (e.g. True/False, Yes/No, Correct/Incorrect). " +
                "Exactly one choice must be correct.")]
    True_false
}


/// <summary>
/// Has no Any, and has one Matching and one Sequence in place of the interaction pairs, so numeric
/// values never line up with QuestionRequestTypes: Multiple_choice is 1 there but 0 here.
/// </summary>
public enum QuestionResponseTypes
{
    Multiple_choice,
    Multiple_response,
    Fill_in_the_blank,
    Word_bank,
    Matching,
    Sequence,
    Numeric,
    True_false,
}
