using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Undo;
using Resources = ElbeLia.AI.Properties.Resources;
using static ElbeLia.AI.Chat.ProjectModel.IQuestionService;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Puts the assistant's questions into the open story as question slides (in a scene, or in a
/// question bank that a draw slide shows), and reads, changes and removes them again. A question
/// slide is built as the question file import builds one: a new slide holding the question type's
/// interaction, its title, one choice per answer, and the correct and incorrect feedback layers.
/// The choice question types (multiple choice, multiple response, true/false) are built; the
/// others are not placed.
/// </summary>
internal sealed class QuestionService(IProjectProvider projectProvider, ProjectModelHelper projectModelHelper) : IQuestionService
{
    private const string QuizQuestionsLayoutSlideType = "Quiz Questions";

    private IStory? Story => projectProvider.Project as IStory;

    /// <summary>
    /// The index that puts a slide before or after the anchor slide; null (the scene's end) without one.
    /// </summary>
    public static int? GetInsertIndex(ISlide? anchor, bool insertBefore) =>
        anchor == null ? null : anchor.Index + (insertBefore ? 0 : 1);

    /// <summary>
    /// Inserts the slide at the index, or adds it at the end when there is none.
    /// </summary>
    public static void InsertSlide(ISlides slides, ISlide slide, int? insertIndex)
    {
        if (insertIndex is int index && index >= 0 && index <= slides.Count)
        {
            slides.Insert(index, slide);
        }
        else
        {
            slides.Add(slide);
        }
    }

    public Task<PlacementTargetDescription> DescribePlacementTargetAsync(QuestionPlacementTarget target, CancellationToken cancellationToken = default)
    {
        if (target.Delivery == QuizDelivery.QuestionBank)
        {
            var bank = FindQuestionBank(target.QuestionBankId);
            return Task.FromResult(new PlacementTargetDescription(
                PlacementTargetKind.QuestionBank,
                bank is null ? Resources.AiQuizSceneName : QuestionBankDrawSlides.GetQuestionBankName(bank)));
        }

        if (QuestionBankDrawSlides.TryFindLocation(Story, target.TargetId, out var scene, out var anchor))
        {
            return Task.FromResult(anchor is null
                ? new PlacementTargetDescription(PlacementTargetKind.Scene, scene!.DisplayName)
                : new PlacementTargetDescription(PlacementTargetKind.Slide, anchor.DisplayName));
        }

        // No target: the questions go to a new scene.
        return Task.FromResult(new PlacementTargetDescription(PlacementTargetKind.Scene, Resources.AiQuizSceneName));
    }

    public Task<QuestionPlacementResult> InsertQuestionsAsync(IReadOnlyList<BaseQuestion> questions, QuestionPlacementTarget target, PlacementTargetDescription targetDescription, IUndoGroup? undo = null, CancellationToken cancellationToken = default)
    {
        var story = Story ?? throw new InvalidOperationException("No project is open.");
        IScene scene;
        int? index = null;
        string? notice = null;
        if (target.Delivery == QuizDelivery.QuestionBank)
        {
            scene = FindQuestionBank(target.QuestionBankId)
                    ?? QuestionBankDrawSlides.FindEmptyQuestionBank(story)
                    ?? CreateQuestionBank(story, undo);
        }
        else if (QuestionBankDrawSlides.TryFindLocation(story, target.TargetId, out var location, out var anchor))
        {
            scene = location!;
            index = GetInsertIndex(anchor, target.InsertBefore);
        }
        else
        {
            if (!string.IsNullOrWhiteSpace(target.TargetId))
            {
                notice = $"'{target.TargetId}' was not found, so the questions were added to a new scene.";
            }

            scene = QuestionBankDrawSlides.CreateScene(story, Resources.AiQuizSceneName, undo);
        }

        undo?.Add(scene.Slides);
        var placed = new List<BaseQuestion>();
        var slides = new List<ISlide>();
        foreach (var question in questions)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var slide = CreateQuestionSlide(scene, index, question);
            if (slide is null)
            {
                continue;
            }

            question.QuestionSlideId = slide.UniqueKey;
            placed.Add(question);
            slides.Add(slide);
            index = index.HasValue ? slide.Index + 1 : null;
        }

        // Question slides in a scene join its Next/Previous chain; a question bank has none.
        if (target.Delivery != QuizDelivery.QuestionBank && slides.Count > 0)
        {
            SlideNavigationLinker.LinkInsertedSlides(slides, undo!);
        }

        return Task.FromResult(new QuestionPlacementResult(placed, notice));
    }

    public Task<QuestionBankPlan> DescribeQuestionBankAsync(QuestionPlacementTarget target, CancellationToken cancellationToken = default)
    {
        var story = Story;
        var bank = FindQuestionBank(target.QuestionBankId);
        var empty = bank is null ? QuestionBankDrawSlides.FindEmptyQuestionBank(story) : null;
        var drawSlides = bank is null
            ? Array.Empty<ProjectItemReference>()
            : QuestionBankDrawSlides.FindDrawSlides(story, bank).Select(slide => new ProjectItemReference(slide.UniqueKey, slide.DisplayName)).ToArray();
        return Task.FromResult(new QuestionBankPlan(
            bank is null ? null : new ProjectItemReference(bank.UniqueKey, QuestionBankDrawSlides.GetQuestionBankName(bank)),
            empty is null ? null : new ProjectItemReference(empty.UniqueKey, QuestionBankDrawSlides.GetQuestionBankName(empty)),
            drawSlides));
    }

    public Task<DrawSlideResult> AddDrawSlideIfMissingAsync(string questionSlideId, QuestionPlacementTarget target, IUndoGroup? undo = null, CancellationToken cancellationToken = default)
    {
        var story = Story ?? throw new InvalidOperationException("No project is open.");
        var bank = projectModelHelper.GetSlideFromId(questionSlideId)?.Scene
                   ?? throw new InvalidOperationException("The question slide was not found.");
        var existing = QuestionBankDrawSlides.FindDrawSlides(story, bank).FirstOrDefault();
        if (existing is not null)
        {
            return Task.FromResult(new DrawSlideResult(existing.UniqueKey, existing.DisplayName, existing.Scene.UniqueKey, existing.Scene.DisplayName, false));
        }

        IScene scene;
        int? index = null;
        if (QuestionBankDrawSlides.TryFindLocation(story, target.TargetId, out var location, out var anchor))
        {
            scene = location!;
            index = GetInsertIndex(anchor, target.InsertBefore);
        }
        else
        {
            scene = QuestionBankDrawSlides.CreateScene(story, Resources.AiQuizSceneName, undo);
        }

        var drawSlide = QuestionBankDrawSlides.InsertDrawSlide(scene, index, bank, QuestionBankDrawSlides.GetQuestionBankName(bank), undo);
        return Task.FromResult(new DrawSlideResult(drawSlide.UniqueKey, drawSlide.DisplayName, scene.UniqueKey, scene.DisplayName, true));
    }

    public BaseQuestion? GetQuestion(string id)
    {
        var interaction = GetInteraction(id);
        if (interaction is null)
        {
            return null;
        }

        var choices = interaction.ChoiceShapes
            .Select(shape => new Choice
            {
                Id = shape.UniqueKey,
                Text = (shape as ITextBoxBase)?.PlainText ?? string.Empty,
                Correct = shape.GetScoringDataInstance()?.Correct ?? false,
            })
            .ToList();
        BaseQuestion? question = interaction switch
        {
            TrueFalseInteraction => new TrueFalseQuestion { TypedOptions = choices, QuestionTopic = [] },
            MultipleResponseInteraction => new MultipleResponseQuestion { TypedOptions = choices, QuestionTopic = [] },
            MultipleChoiceInteraction => new MultipleChoiceQuestion { TypedOptions = choices, QuestionTopic = [], ShuffleChoices = interaction.Shuffle },
            _ => null
        };
        if (question is not null)
        {
            question.QuestionSlideId = id;
            question.QuestionText = interaction.TitlePlainText;
            question.ScoreType = interaction.ScoreType;
            question.CorrectPoints = interaction.CorrectPoints;
            question.IncorrectPoints = interaction.IncorrectPoints;
        }

        return question;
    }

    public IReadOnlyCollection<BaseQuestion> GetQuestions(string sceneOrQuestionBankId)
    {
        var scene = projectModelHelper.GetSceneFromId(sceneOrQuestionBankId) ?? FindQuestionBank(sceneOrQuestionBankId);
        return scene is null
            ? Array.Empty<BaseQuestion>()
            : scene.Slides.OrderBy(slide => slide.Index).Select(slide => GetQuestion(slide.UniqueKey)).Where(question => question is not null).ToArray()!;
    }

    public bool IsGradedQuestion(string id) => GetInteraction(id) is { IsSurvey: false };

    public bool SupportsChoicePoints(string id) =>
        GetInteraction(id) is { } interaction && interaction.SupportedScoreTypes.HasFlag(InteractionScoreType.ByChoice);

    public string? GetQuestionParentId(string id) => projectModelHelper.GetSlideFromId(id)?.Scene?.UniqueKey;

    public Task<bool> RemoveQuestionAsync(string id, IUndoGroup? undo = null, CancellationToken cancellationToken = default)
    {
        var slide = projectModelHelper.GetSlideFromId(id);
        if (slide?.Scene is not { } scene || GetInteraction(id) is null)
        {
            return Task.FromResult(false);
        }

        undo?.Add(scene.Slides);
        scene.Slides.Remove(slide);
        return Task.FromResult(true);
    }

    public Task<bool> UpdateQuestionAsync(BaseQuestion question, string id, IUndoGroup? undo = null, CancellationToken cancellationToken = default)
    {
        var slide = projectModelHelper.GetSlideFromId(id);
        var interaction = GetInteraction(id);
        if (slide is null || interaction is null)
        {
            return Task.FromResult(false);
        }

        undo?.Add(slide.Shapes);
        if (!HasInteractionType(interaction, question))
        {
            // Another question type takes the place of the old interaction on the same slide.
            slide.Shapes.Remove((IShape)interaction);
            interaction = CreateInteraction(slide, question);
            if (interaction is null)
            {
                return Task.FromResult(false);
            }

            interaction.ApplyLayout(PlaceholderType.Content);
        }
        else
        {
            undo?.Add(interaction);
            foreach (var choice in interaction.Choices.ToList())
            {
                interaction.RemoveChoice(choice);
            }
        }

        Populate(interaction, question);
        question.QuestionSlideId = id;
        return Task.FromResult(true);
    }

    private ISlide? CreateQuestionSlide(IScene scene, int? index, BaseQuestion question)
    {
        if (!IsSupported(question))
        {
            return null;
        }

        var slide = scene.Slides.New();
        if (index is int position && position >= 0 && position < scene.Slides.Count && slide.Index != position)
        {
            slide.Index = position;
        }

        var interaction = CreateInteraction(slide, question)!;
        interaction.ApplyLayout(PlaceholderType.Content);
        Populate(interaction, question);
        slide.LayoutSlideType = QuizQuestionsLayoutSlideType;

        return slide;
    }

    private static bool IsSupported(BaseQuestion question) =>
        question is MultipleChoiceQuestion or MultipleResponseQuestion or TrueFalseQuestion;

    private static bool HasInteractionType(IInteractionBaseShape interaction, BaseQuestion question) => question switch
    {
        TrueFalseQuestion => interaction is TrueFalseInteraction,
        MultipleResponseQuestion => interaction is MultipleResponseInteraction,
        MultipleChoiceQuestion => interaction is MultipleChoiceInteraction and not TrueFalseInteraction,
        _ => false
    };

    private static IInteractionBaseShape? CreateInteraction(ISlideBase slide, BaseQuestion question) => question switch
    {
        TrueFalseQuestion => ShapeFactory.Create<TrueFalseInteraction>(slide),
        MultipleResponseQuestion => ShapeFactory.Create<MultipleResponseInteraction>(slide),
        MultipleChoiceQuestion => ShapeFactory.Create<MultipleChoiceInteraction>(slide),
        _ => null
    };

    /// <summary>
    /// The title, one choice per option (marked correct as the option is) and the correct and
    /// incorrect feedback, as the question file import sets them.
    /// </summary>
    private static void Populate(IInteractionBaseShape interaction, BaseQuestion question)
    {
        interaction.TitleText = question.QuestionText ?? string.Empty;
        interaction.TitleText = interaction.TitleBox.Text;

        foreach (var choice in question.Options.OfType<Choice>().Where(choice => !string.IsNullOrWhiteSpace(choice.Text)))
        {
            if (interaction.AddChoice() is not IShape choiceShape)
            {
                continue;
            }

            choiceShape.Text = choice.Text;
            choiceShape.Text = choiceShape.Text;
            if (choice.Correct)
            {
                if (choiceShape is ICheckedButton checkedShape)
                {
                    checkedShape.Checked = true;
                }

                choiceShape.GetScoringDataInstance().Correct = true;
            }
        }

        if (question is MultipleChoiceQuestion { ShuffleChoices: var shuffle } && interaction.SupportsShuffle)
        {
            interaction.Shuffle = shuffle;
        }

        interaction.FeedbackType = InteractionFeedbackType.ByInteraction;
        interaction.CreateInteractionSubSlides();
        SetFeedbackText(interaction.CorrectFeedbackSubslide, question.CorrectFeedback);
        SetFeedbackText(interaction.IncorrectFeedbackSubslide, question.IncorrectFeedback);
    }

    private static void SetFeedbackText(ISubSlide? feedbackLayer, string? text)
    {
        if (feedbackLayer is null || string.IsNullOrEmpty(text) || InteractionBase.GetSubSlideFeedbackTextBox(feedbackLayer) is not { } textBox)
        {
            return;
        }

        textBox.Text = text;
        textBox.Text = textBox.Text;
    }

    private IInteractionBaseShape? GetInteraction(string? id) =>
        projectModelHelper.GetSlideFromId(id)?.Shapes.OfType<IInteractionBaseShape>().FirstOrDefault();

    private IScene? FindQuestionBank(string? id) =>
        string.IsNullOrWhiteSpace(id)
            ? null
            : Story?.QuizManager?.QuestionBanks?.FirstOrDefault(bank => string.Equals(bank.UniqueKey, id.Trim(), StringComparison.OrdinalIgnoreCase));

    private static IScene CreateQuestionBank(IStory story, IUndoGroup? undo)
    {
        var banks = story.QuizManager.QuestionBanks;
        undo?.Add(banks);
        return banks.New() ?? throw new InvalidOperationException("Could not create question bank.");
    }
}
