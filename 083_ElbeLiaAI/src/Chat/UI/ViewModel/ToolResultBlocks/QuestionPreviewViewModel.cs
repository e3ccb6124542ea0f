/*
 * Rebuilds a question preview from AI question output. Update sets the question and clears both
 * lists. It then adds one lettered answer row per answer, with a check or X icon. When the
 * feedback type is CHOICE, each answer also gets its own feedback row; otherwise two general
 * feedback rows for correct and incorrect are appended after the loop.
 */
using System;
using Zaldaren.Collections.ObjectModel;
using ElbeLia.AI.Chat.ContentGeneration;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using System.Drawing;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

internal sealed class QuestionPreviewViewModel : NotifyPropertyChangedSource
{
    /// <summary>
    /// Static and frozen, so every preview shares the same two brushes.
    /// </summary>
    private static readonly Brush SuccessIconBrush = ColorTranslator.FromHtml("#358201").MakeFrozenBrush();
    private static readonly Brush FailureIconBrush = ColorTranslator.FromHtml("#EB0000").MakeFrozenBrush();

    private string? question;

    public string? Question
    {
        get => question;
        set => SetField(ref question, value);
    }

    public ObservableCollection<QuestionPreviewLineItemViewModel> Answers { get; } = [];

    public ObservableCollection<QuestionPreviewLineItemViewModel> Feedback { get; } = [];

    public void Update(AiConnectQuestionsResponseOutputData previewData)
    {
        Question = previewData.Question;
        Answers.Clear();
        Feedback.Clear();

        // Compared without case, so "choice" also selects per-answer feedback.
        var outputLetter = previewData.FeedbackType.Equals("CHOICE", StringComparison.OrdinalIgnoreCase);
        var i = 0;
        foreach (var answer in previewData.Answers)
        {
            // The same label is used for an answer row and its feedback row, which pairs them
            // visually.
            var indexLetter = AiProjectExporter.GetIndexLetter(i) + ")";
            var answerItem = new QuestionPreviewLineItemViewModel
            {
                IconType = answer.Correct ? IconType.Check : IconType.X,
                IconBrush = answer.Correct ? SuccessIconBrush : FailureIconBrush,
                Number = indexLetter,
                Body = string.IsNullOrEmpty(answer.Title) ? answer.Value : answer.Title
            };

            if (outputLetter)
            {
                var feedbackItem = new QuestionPreviewLineItemViewModel
                {
                    Number = indexLetter,
                    Title = answer.Correct ? Properties.Resources.FeedbackCorrect : Properties.Resources.FeedbackInorrect,
                    Body = answer.Explanation
                };
                Feedback.Add(feedbackItem);
            }

            Answers.Add(answerItem);
            i++;
        }

        // Per-answer feedback replaces the two general rows, so CHOICE returns here.
        if (outputLetter)
            return;

        // The general rows have no Number, since they apply to all answers.
        Feedback.Add(new QuestionPreviewLineItemViewModel
        {
            Title = Properties.Resources.FeedbackCorrect,
            Body = previewData.FeedbackCorrect
        });
        Feedback.Add(new QuestionPreviewLineItemViewModel
        {
            Title = Properties.Resources.FeedbackInorrect,
            Body = previewData.FeedbackIncorrect
        });
    }
}
