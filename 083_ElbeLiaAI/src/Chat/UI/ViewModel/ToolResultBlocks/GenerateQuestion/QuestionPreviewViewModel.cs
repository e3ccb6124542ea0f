using System;
using System.Drawing;
using Zaldaren.Collections.ObjectModel;
using ElbeLia.AI.Chat.ContentGeneration;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.Wpf.Icons.IconType;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks.GenerateQuestion;

/// <summary>
/// Represents a preview of a question with multiple choice answers.
/// </summary>
internal sealed class QuestionPreviewViewModel : NotifyPropertyChangedSource
{
    private string question;

    public string Question
    {
        get => question;
        set => SetField(ref question, value);
    }


    public ObservableCollection<QuestionPreviewLineItemViewModel> Answers { get; } = new();

    public ObservableCollection<QuestionPreviewLineItemViewModel> Feedback { get; } = new();



    /// <summary>
    /// Rebuilds both collections from scratch, so calling it again with new data replaces the
    /// previous preview rather than appending to it.
    /// </summary>
    public void Update(AiConnectQuestionsResponseOutputData previewData)
    {
        Question = previewData.Question;
        Answers.Clear();
        Feedback.Clear();

        // Matching is case-insensitive; any value other than "CHOICE" takes the shared
        // correct/incorrect feedback path below.
        var isQuiz = previewData.FeedbackType.Equals("CHOICE", StringComparison.OrdinalIgnoreCase);

        // Iterate through each answer and create a corresponding QuestionPreviewLineItemViewModel
        var index = 0;
        foreach (var answer in previewData.Answers)
        {
            // The same letter label is shared by an answer and its feedback line so the two can be
            // matched up in the preview.
            var indexLetter = AiProjectExporter.GetIndexLetter(index) + ")";

            // Create a new QuestionPreviewLineItemViewModel for the current answer
            var answerViewModel = new QuestionPreviewLineItemViewModel
            {
                IconType = answer.Correct ? Check : Close,
                IconBrush = answer.Correct ? ColorTranslator.FromHtml("#358201").MakeFrozenBrush() : ColorTranslator.FromHtml("#EB0000").MakeFrozenBrush(),
                Number = indexLetter,
                Body = string.IsNullOrEmpty(answer.Title) ? answer.Value : answer.Title
            };

            // In choice mode each answer carries its own explanation, so Feedback gets one line
            // per answer, in answer order.
            if (isQuiz)
            {
                var feedbackViewModel = new QuestionPreviewLineItemViewModel
                {
                    Number = indexLetter,
                    Title = answer.Correct ? Resources.FeedbackCorrect : Resources.FeedbackInorrect,
                    Body = answer.Explanation
                };

                Feedback.Add(feedbackViewModel);
            }

            Answers.Add(answerViewModel);
            // Incremented after use, so the first answer gets index 0.
            index++;
        }

        // Choice feedback is complete here; the two shared lines below are added only in the other
        // mode, giving exactly two feedback lines there.
        if (isQuiz) return;

        // Create a new QuestionPreviewLineItemViewModel for the feedback correct
        var feedbackCorrectViewModel = new QuestionPreviewLineItemViewModel
        {
            Title = Resources.FeedbackCorrect,
            Body = previewData.FeedbackCorrect
        };

        // Add the feedback correct view model to the Feedback collection
        Feedback.Add(feedbackCorrectViewModel);

        // Create a new QuestionPreviewLineItemViewModel for the feedback incorrect
        var feedbackIncorrectViewModel = new QuestionPreviewLineItemViewModel
        {
           Title = Resources.FeedbackInorrect,
            Body = previewData.FeedbackIncorrect
        };

        // Add the feedback incorrect view model to the Feedback collection
        Feedback.Add(feedbackIncorrectViewModel);
    }

}
