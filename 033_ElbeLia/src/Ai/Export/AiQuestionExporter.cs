using System.Linq;
using System.Runtime.Versioning;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Utils;
using ElbeLia.Ai.Export.Json;
using ElbeLia.Ai.Import;
using ElbeLia.Ai.Import.Json;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.Export;

/// <summary>
/// Exports the question of the current slide for the AI assistant to modify, in the form its
/// question results come back in (ModifyQuestion): text, choices with their correctness and
/// feedback, and the question's feedback, together with the export context.
/// </summary>
[SupportedOSPlatform("windows")]
internal static class AiQuestionExporter
{
    /// <summary>
    /// The question as JSON; empty when the slide holds no question.
    /// </summary>
    public static string GetQuestionData(IInteractionBaseShape? interaction, StorylineStateData storylineState)
    {
        if (interaction is null)
        {
            return string.Empty;
        }

        var questionData = new AiConnectQuestionsResponseOutputData
        {
            Type = interaction is MultipleResponseInteraction
                ? AiQuestionData.MultipleResponseQuestionTypeName
                : AiQuestionData.MultipleChoiceQuestionTypeName,
            Question = interaction.TitleText,
            FeedbackType = interaction.FeedbackType.ToString(),
            FeedbackCorrect = GetFeedbackText(interaction.CorrectFeedbackSubslide),
            FeedbackIncorrect = GetFeedbackText(interaction.IncorrectFeedbackSubslide),
            Answers = interaction.ChoiceShapes.Select(choice =>
            {
                var scoringData = (choice as IScoringDataProvider)?.GetScoringDataInstance();
                return new AiConnectQuestionsResponseAnswer
                {
                    Value = choice.Text,
                    Correct = scoringData?.Correct == true,
                    Explanation = scoringData is { ShowFeedback: true }
                        ? GetFeedbackText(choice.Slide?.RootSlide?.SubSlides.FirstOrDefault(s => s.Guid == scoringData.FeedbackGuid))
                        : null,
                };
            }).ToArray(),
        };

        var context = new AiImportContext(AiImportContext.SlideExportOptionName, interaction.Slide?.RootSlide?.Guid, storylineState);
        return JsonHelper.SerializeToJson(new AiQuestionExportData(context, questionData));
    }

    private static string? GetFeedbackText(ISubSlide? subSlide) =>
        subSlide is null ? null : InteractionBase.GetSubSlideFeedbackTextBox(subSlide)?.Text;
}
