/*
 * Maps between the quiz's ways of naming a question kind: request types, response discriminators,
 * concrete question classes, interaction types, English display names, localized names, and
 * descriptions of edit requests. It also works out how many questions each distribution entry
 * gets. Matching and sequence questions each cover two request types, told apart only by their
 * Drop_down flag, so mapping from a question reads that flag and ApplyQuestionRequestType and
 * Convert write it. The class holds no state. Convert relies on ApplyQuestionRequestType, and
 * GetRequestDescription relies on GetLocalizedName.
 */
using Zaldaren;
using Zaldaren.Runtime.Serialization;
using System.Linq;
#nullable enable
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Properties;
using System.Globalization;
using ElbeLia.Shapes.Interactions;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

internal sealed class QuizMapper
{
    /// <summary>
    /// Returns the count for current, whose Amount is a whole number, a whole number followed by
    /// "%", or "*". Fixed amounts come off the total first. Percentages apply to what is left after
    /// that. The "*" entries split whatever the percentages leave, rounding down. For example, with
    /// a total of 20 and amounts "5", "50%", "*", "*": 15 remain, "50%" gets (int)7.5 = 7, leftover
    /// is (int)(15 * 0.5) = 7, the first "*" gets 3 + 1 = 4 and the second gets 3.
    /// </summary>
    public int ParseQuestionCount(
        IReadOnlyCollection<Distribution> distributions,
        int totalQuestions,
        Distribution current)
    {
        // These queries are deferred, so they are re-run and re-parsed on each Sum. A fixed amount
        // that is not an integer throws from int.Parse.
        var fixedValues = from x in distributions.Select(x => x.Amount) where !x.EndsWith('%') where x != "*" select int.Parse(x);
        var percentageValues = from x in distributions.Select(x => x.Amount) where x.EndsWith('%') select int.Parse(x.TrimEnd('%'));
        // This is the divisor in the "*" branch. It is at least one whenever current is itself a
        // "*" entry from distributions.
        int distributionsCount = distributions.Count(x => x.Amount == "*");

        if (current.Amount.Contains('%'))
        {
            // percentage of the questions left after fixed amounts
            int remaining = totalQuestions - fixedValues.Sum();
            // The result is truncated toward zero. If the fixed amounts exceed the total,
            // remaining is negative and so is the result.
            float percentage = int.Parse(current.Amount.TrimEnd('%')) / 100f;
            return (int)(remaining * percentage);
        }

        if (current.Amount == "*")
        {
            // remaining distribution
            int remaining = totalQuestions - fixedValues.Sum();
            float pct = percentageValues.Sum() / 100f;
            int leftover = (int)(remaining * (1 - pct));
            // Matching is by reference, so only the first "*" instance in the collection receives
            // the leftover that division cannot spread evenly. The other "*" entries get only the
            // quotient.
            int extra = ReferenceEquals(distributions.First(x => x.Amount == "*"), current) ? leftover % distributionsCount : 0;
            return leftover / distributionsCount + extra;
        }

        // fixed value
        return int.Parse(current.Amount);
    }
    
    /// <summary>
    /// Any has no single response type and yields null. Both drag-and-drop and drop-down variants
    /// of matching and of sequence collapse into one response type each.
    /// </summary>
    public QuestionResponseTypes? GetResponseDiscriminator(QuestionRequestTypes questionType)
    {
        return questionType switch
        {
            QuestionRequestTypes.Any => null,
            QuestionRequestTypes.Multiple_choice => QuestionResponseTypes.Multiple_choice,
            QuestionRequestTypes.Multiple_response => QuestionResponseTypes.Multiple_response,
            QuestionRequestTypes.Fill_in_the_blank => QuestionResponseTypes.Fill_in_the_blank,
            QuestionRequestTypes.Word_bank => QuestionResponseTypes.Word_bank,
            QuestionRequestTypes.Matching_drag_drop or QuestionRequestTypes.Matching_drop_down => QuestionResponseTypes.Matching,
            QuestionRequestTypes.Sequence_drag_drop or QuestionRequestTypes.Sequence_drop_down => QuestionResponseTypes.Sequence,
            QuestionRequestTypes.Numeric => QuestionResponseTypes.Numeric,
            QuestionRequestTypes.True_false => QuestionResponseTypes.True_false,
            _ => null
        };
    }

    /// <summary>
    /// The Drop_down flag picks between the two matching or sequence request types. Any other
    /// question subclass maps to Any.
    /// </summary>
    public QuestionRequestTypes GetQuestionRequestType(BaseQuestion question)
    {
        return question switch
        {
            MultipleChoiceQuestion => QuestionRequestTypes.Multiple_choice,
            MultipleResponseQuestion => QuestionRequestTypes.Multiple_response,
            FillInTheBlankQuestion => QuestionRequestTypes.Fill_in_the_blank,
            WordBankQuestion => QuestionRequestTypes.Word_bank,
            MatchingQuestion { Drop_down: false } => QuestionRequestTypes.Matching_drag_drop,
            MatchingQuestion { Drop_down: true } => QuestionRequestTypes.Matching_drop_down,
            SequenceQuestion { Drop_down: false } => QuestionRequestTypes.Sequence_drag_drop,
            SequenceQuestion { Drop_down: true} => QuestionRequestTypes.Sequence_drop_down,
            NumericQuestion => QuestionRequestTypes.Numeric,
            TrueFalseQuestion => QuestionRequestTypes.True_false,
            _ => QuestionRequestTypes.Any
        };
    }

    /// <summary>
    /// Unlike GetQuestionRequestType, an unrecognized question yields null here instead of a
    /// fallback value.
    /// </summary>
    public InteractionType? GetInteractionType(BaseQuestion question)
    {
        return question switch
        {
            TrueFalseQuestion => InteractionType.TrueFalse,
            MultipleChoiceQuestion => InteractionType.MultiChoice,
            MultipleResponseQuestion => InteractionType.MultiResponse,
            MatchingQuestion { Drop_down: false } => InteractionType.MatchingDragDrop,
            MatchingQuestion { Drop_down: true } => InteractionType.MatchingDropDown,
            SequenceQuestion { Drop_down: false } => InteractionType.SequenceDragDrop,
            SequenceQuestion { Drop_down: true } => InteractionType.SequenceDropDown,
            FillInTheBlankQuestion => InteractionType.FillInTheBlank,
            WordBankQuestion => InteractionType.WordBank,
            NumericQuestion => InteractionType.Numeric,
            _ => null
        };
    }

    /// <summary>
    /// Mutates the question in place. The flag changes only when the question's class and the
    /// requested type belong to the same family. Any other pairing leaves the question untouched.
    /// </summary>
    public void ApplyQuestionRequestType(BaseQuestion question, QuestionRequestTypes questionType)
    {
        if (question is MatchingQuestion matchingQuestion && questionType is QuestionRequestTypes.Matching_drag_drop or QuestionRequestTypes.Matching_drop_down)
        {
            matchingQuestion.Drop_down = questionType == QuestionRequestTypes.Matching_drop_down;
        }

        if (question is SequenceQuestion sequenceQuestion && questionType is QuestionRequestTypes.Sequence_drag_drop or QuestionRequestTypes.Sequence_drop_down)
        {
            sequenceQuestion.Drop_down = questionType == QuestionRequestTypes.Sequence_drop_down;
        }
    }
    
    /// <summary>
    /// Returns fixed lowercase English phrases. Numeric and any unlisted value fall through to the
    /// enum name in lowercase, for example "numeric".
    /// </summary>
    public string GetDisplayName(QuestionRequestTypes questionType)
    {
        return questionType switch
        {
            QuestionRequestTypes.Multiple_choice => "multiple-choice",
            QuestionRequestTypes.Multiple_response => "multiple-response",
            QuestionRequestTypes.Fill_in_the_blank => "fill-in-the-blank",
            QuestionRequestTypes.Word_bank => "word bank",
            QuestionRequestTypes.True_false => "true/false",
            QuestionRequestTypes.Matching_drag_drop => "matching drag-and-drop",
            QuestionRequestTypes.Matching_drop_down => "matching drop-down",
            QuestionRequestTypes.Sequence_drag_drop => "sequence drag-and-drop",
            QuestionRequestTypes.Sequence_drop_down => "sequence drop-down",
            QuestionRequestTypes.Any => "requested",
            _ => questionType.ToString().ToLowerInvariant()
        };
    }

    /// <summary>
    /// Values missing from the list fall back to the multiple-choice resource string, not the
    /// unspecified one.
    /// </summary>
    public string GetLocalizedName(QuestionRequestTypes type)
    {
        return type switch
        {
            QuestionRequestTypes.Multiple_choice => Resources.QuizQuestionTypeMultipleChoice,
            QuestionRequestTypes.Multiple_response => Resources.QuizQuestionTypeMultipleResponse,
            QuestionRequestTypes.Fill_in_the_blank => Resources.QuizQuestionTypeFillInTheBlank,
            QuestionRequestTypes.Word_bank => Resources.QuizQuestionTypeWordBank,
            QuestionRequestTypes.Matching_drag_drop => Resources.QuizQuestionTypeMatchingDragDrop,
            QuestionRequestTypes.Matching_drop_down => Resources.QuizQuestionTypeMatchingDropDown,
            QuestionRequestTypes.Sequence_drag_drop => Resources.QuizQuestionTypeSequenceDragDrop,
            QuestionRequestTypes.Sequence_drop_down => Resources.QuizQuestionTypeSequenceDropDown,
            QuestionRequestTypes.Numeric => Resources.QuizQuestionTypeNumeric,
            QuestionRequestTypes.True_false => Resources.QuizQuestionTypeTrueFalse,
            QuestionRequestTypes.Any => Resources.QuizQuestionTypeUnspecified,
            _ => Resources.QuizQuestionTypeMultipleChoice
        };
    }

    /// <summary>
    /// Handles only switches between the two variants of matching or of sequence. Every other
    /// pairing, including a change across question families, returns null.
    /// </summary>
    public BaseQuestion? Convert(BaseQuestion source, QuestionRequestTypes targetType)
    {
        if (source is MatchingQuestion && targetType is QuestionRequestTypes.Matching_drag_drop or QuestionRequestTypes.Matching_drop_down ||
            source is SequenceQuestion && targetType is QuestionRequestTypes.Sequence_drag_drop or QuestionRequestTypes.Sequence_drop_down)
        {
            // A deep clone lets the Drop_down change land on the copy, so source keeps its
            // original variant.
            var cloned = source.CloneMember(CopyOptions.DeepCopy)!;
            ApplyQuestionRequestType(cloned, targetType);
            return cloned;
        }

        return null;
    }

    /// <summary>
    /// Builds a localized summary of one edit. A correctness change picks its text from the Correct
    /// value. A type change inserts the localized target type name using the current culture.
    /// Unknown requests get the generic text.
    /// </summary>
    public string GetRequestDescription(EditRequest request)
    {
        return request switch
        {
            UpdateQuestionTextArg => Resources.QuizChangeQuestionTextUpdated,
            UpdateQuestionFeedbackArg => Resources.QuizChangeFeedbackUpdated,
            AddTextArg => Resources.QuizChangeAnswerAdded,
            DeleteChoiceArg => Resources.QuizChangeAnswerRemoved,
            UpdateTextArg => Resources.QuizChangeAnswerTextUpdated,
            ReorderChoiceArg => Resources.QuizChangeAnswerReordered,
            UpdateCorrectnessArg c => c.Correct ? Resources.QuizChangeAnswerMarkedCorrect : Resources.QuizChangeAnswerMarkedIncorrect,
            AddMatchingArg => Resources.QuizChangeMatchingPairAdded,
            UpdateMatchingArg => Resources.QuizChangeMatchingPairUpdated,
            AddNumericArg => Resources.QuizChangeNumericAnswerAdded,
            UpdateNumericArg => Resources.QuizChangeNumericAnswerUpdated,
            ChangeQuestionTypeArg c => string.Format(CultureInfo.CurrentCulture, Resources.QuizChangeTypeChangedFormat, GetLocalizedName(c.TargetType)),
            UpdateGenericArg or ReplaceQuestionArg => Resources.QuizChangeGeneric,
            _ => Resources.QuizChangeGeneric
        };
    }
}
