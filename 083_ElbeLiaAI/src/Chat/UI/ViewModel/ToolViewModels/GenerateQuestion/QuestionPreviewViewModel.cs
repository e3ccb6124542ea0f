/*
 * Turns a generated-question response into bindable preview rows. Update replaces the question
 * text and rebuilds both collections: one answer row per response answer, labeled by position and
 * marked with an icon for correctness. For choice questions each answer also gets a feedback row
 * carrying its explanation. Otherwise two general feedback rows, correct then incorrect, are added
 * after the loop.
 */
using Zaldaren.Drawing;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal sealed class QuestionPreviewViewModel : NotifyPropertyChangedSource
{
    private string? question;

    public string? Question
    {
        get => this.question;
        set => this.SetField(ref this.question, value);
    }

    public void Update(Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData previewData)
    {
        this.Question = previewData.Question;
        // Both collections are cleared first so repeated Update calls replace rows rather than
        // adding to them.
        this.Answers.Clear();
        this.Feedback.Clear();
        
        // The comparison ignores case; any other feedback type takes the general-feedback path.
        bool isMultipleChoice = previewData.FeedbackType.Equals("CHOICE", System.StringComparison.OrdinalIgnoreCase);

        int i = 0;
        foreach (Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseAnswer answer in previewData.Answers)
        {
            // The same label goes on the answer row and on its feedback row so the two line up.
            string indexLetter = ElbeLia.AI.Chat.ContentGeneration.AiProjectExporter.GetIndexLetter(i) + ")";
            
            // Correct answers get a filled circle and others an empty one, each with its own fixed
            // color; the body falls back to the answer's Value when its Title is null or empty.
            QuestionPreviewLineItemViewModel answerItem = new()
            {
                IconType = answer.Correct ? IconType.Circle : IconType.CircleEmpty,
                IconBrush = answer.Correct ? DrawingColorExtensions.MakeFrozenBrush(System.Drawing.ColorTranslator.FromHtml("#358201")) : DrawingColorExtensions.MakeFrozenBrush(System.Drawing.ColorTranslator.FromHtml("#EB0000")),

                Number = indexLetter,
                Body = System.String.IsNullOrEmpty(answer.Title) ? answer.Value : answer.Title,
            };

            if (isMultipleChoice)
            {
                QuestionPreviewLineItemViewModel feedbackItem = new()
                {
                    Number = indexLetter,
                    Title = answer.Correct ? ElbeLia.AI.Properties.Resources.FeedbackCorrect : ElbeLia.AI.Properties.Resources.FeedbackInorrect,
                    Body = answer.Explanation,
                };
                
                this.Feedback.Add(feedbackItem);
            }

            
            this.Answers.Add(answerItem);
            i++;
        }

        // MC has per answer feedback.
        if (isMultipleChoice)
        {
            // Choice questions already have a feedback row per answer, so the two general rows are
            // skipped.
            return;
        }

        // Non-choice questions get exactly two feedback rows, correct first, then incorrect.
        this.Feedback.Add(new QuestionPreviewLineItemViewModel
        {
            Title = ElbeLia.AI.Properties.Resources.FeedbackCorrect,
            Body = previewData.FeedbackCorrect,
        });
        
        this.Feedback.Add(new QuestionPreviewLineItemViewModel
        {
            Title = ElbeLia.AI.Properties.Resources.FeedbackInorrect,
            Body = previewData.FeedbackIncorrect,
        });
    }

    /// <summary>
    /// Get-only and created once, so bindings keep the same collection instances across updates.
    /// </summary>
    public Zaldaren.Collections.ObjectModel.ObservableCollection<QuestionPreviewLineItemViewModel> Answers { get; } = new();
    public Zaldaren.Collections.ObjectModel.ObservableCollection<QuestionPreviewLineItemViewModel> Feedback { get; } = new();
}
