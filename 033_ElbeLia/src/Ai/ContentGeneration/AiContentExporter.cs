/*
 * Turns a slide's question interaction into a flat question record for the AI connect layer.
 * GetQuestionData classifies the interaction and passes it to BuildQuestionData with a type label.
 * BuildQuestionData copies the title, each choice's text, its correctness flag, an optional
 * per-choice explanation, and the correct/incorrect feedback as plain text. True/false
 * interactions and any other interaction kind give null, so callers must handle a missing result.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.ContentGeneration;

internal class AiContentExporter : IAiContentExporter
{
    public AiConnectQuestionsResponseOutputData? GetQuestionData(ISlide slide)
    {
        // The cast requires the slide to be an exSlideBase; any other ISlide implementation throws
        // InvalidCastException here.
        var interaction = ((exSlideBase) slide).GetInteraction();
        // True/false interactions also match the multiple-choice interface, so the "and not"
        // clause keeps them from being exported as multiple-choice.
        if (interaction is IMultipleChoiceInteractionShape multipleChoice and not ITrueFalseInteractionShape)
        {
            return BuildQuestionData(interaction, "multiple-choice");
        }

        if (interaction is IMultipleResponseInteractionShape)
        {
            return BuildQuestionData(interaction, "multiple-response");
        }

        return null;
    }

    private static AiConnectQuestionsResponseOutputData BuildQuestionData(IInteractionBaseShape interaction, string questionType)
    {
        // Answers come out in the reverse of the Choices order: choices A, B, C are exported as C,
        // B, A.
        return new AiConnectQuestionsResponseOutputData
        {
            Type = questionType,
            Question = interaction.TitlePlainText,
            Answers = interaction.Choices
                .Select(choice =>
                {
                    // The scoring data ties together the choice's text shape, its correct flag and
                    // the guid of its feedback sub-slide.
                    var scoringData = choice.GetScoringDataInstance();
                    var answer = new AiConnectQuestionsResponseAnswer
                    {
                        Value = ((TextBoxBase)scoringData.Shape).PlainText,
                        Correct = scoringData.Correct,
                    };
                    // The explanation comes from the root slide's sub-slide whose Guid equals the
                    // choice's FeedbackGuid; when no text box comes back, Explanation is left
                    // unset.
                    var explanationTextBox = InteractionBase.GetSubSlideFeedbackTextBox(
                        scoringData.Shape.Slide.RootSlide.SubSlides.FirstOrDefault(s =>
                            s.Guid == scoringData.FeedbackGuid));
                    if (explanationTextBox is not null)
                    {
                        answer.Explanation = explanationTextBox.PlainText;
                    }
                    return answer;
                })
                .Reverse()
                .ToArray(),
            FeedbackType = interaction.FeedbackType == InteractionFeedbackType.ByChoice
                ? "CHOICE"
                : "CORRECT_INCORRECT",
            FeedbackCorrect = InteractionBase.GetSubSlideFeedbackTextBox(interaction.CorrectFeedbackSubslide)?.PlainText
                              ?? string.Empty,
            FeedbackIncorrect = InteractionBase.GetSubSlideFeedbackTextBox(interaction.IncorrectFeedbackSubslide)?.PlainText
                                ?? string.Empty,
        };
    }
}
