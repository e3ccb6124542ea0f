/*
 * Builds a quiz question slide from AI response data, or rebuilds the question on an existing
 * slide. Import either edits the slide given at construction or creates a new slide and
 * interaction. Both paths then set the feedback type and feedback layers, and then fill in the
 * question text and the choices. Subclasses supply the interaction shape and the fallback feedback
 * type. When editing, the old interaction is replaced by a new one that keeps its placement,
 * attempts, shuffle, try-again layer and submit triggers. It also keeps the correct and incorrect
 * layers when feedback stays by question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using ElbeLia;
using ElbeLia.Shapes;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Ai.Import;

abstract class AiQuestionImporter : AiImporterBase
{
    /// <summary>
    /// When null, Import creates a new slide. When set, Import rebuilds this slide and
    /// ApplyMasterSlide leaves its master unchanged.
    /// </summary>
    private readonly ISlide editedSlide;

    protected override string PlayerButtonConfigurationType => "Quiz Questions";

    public ISlide Import(AiConnectQuestionsResponseOutputData questionData)
    {
        // Events stay suspended for the whole import, and the finally block resumes them even when
        // a step throws or the edit path returns early.
        ProjectFile.Current.SuspendEvents();
        try
        {
            if (editedSlide is not null)
            {
                // Returns null if the edited slide holds no InteractionBase.
                return EditSlide(editedSlide, questionData);
            }

            var slide = CreateSlide();
            var interaction = CreateInteraction(slide);
            interaction.ApplyLayout(PlaceholderType.Content);

            // AddFeedback must run before PopulateInteraction, because per-choice feedback checks
            // the FeedbackType set here.
            AddFeedback(interaction, questionData);
            PopulateInteraction(interaction, questionData);
            return slide;
        }
        finally
        {
            ProjectFile.Current.ResumeEvents();
        }
    }
    protected AiQuestionImporter(AiImportContext context, ISlide editedSlide) : base(context)
    {
        this.editedSlide = editedSlide;
    }

    protected abstract InteractionFeedbackType DefaultFeedbackType { get; }

    protected abstract IInteractionBaseShape CreateInteraction(ISlide slide);

    protected override void ApplyMasterSlide(ISlide slide)
    {
        if (editedSlide is not null)
        {
            return;
        }

        base.ApplyMasterSlide(slide);
    }

    private ISlide EditSlide(ISlide slide, AiConnectQuestionsResponseOutputData questionData)
    {
        // set this as the selected slide
        slide.SetSelectedTimeManager(slide as ITimeManager, TimeManagerChangeReason.Selected);

        // Only the first InteractionBase on the slide is replaced. Without one, the method returns
        // null after only changing the selection.
        var existingInteraction = slide.Shapes.OfType<InteractionBase>().FirstOrDefault();
        if (existingInteraction is null)
        {
            return null;
        }

        // These values are read now because the interaction is removed from the slide further
        // down.
        var attempts = existingInteraction.Attempts;
        var shuffle = existingInteraction.Shuffle;
        var location = existingInteraction.Location;
        var placeholder = existingInteraction.Placeholder;
        var tryAgainSlideLayer = existingInteraction.TryAgainFeedbackSubslide;
        var correctFeedbackSubSlide = existingInteraction.CorrectFeedbackSubslide;
        var incorrectFeedbackSubslide = existingInteraction.IncorrectFeedbackSubslide;

        // when the feedback type and the existing feedback type stay the same, we therefore keep the try again
        // subslide that we preserved before. That is the logic that the InteractionBase does but if we
        // remove the interaction we get a problem, so this first part here is a copy of the main logic
        var sameFeedbackType = existingInteraction.FeedbackType == InteractionFeedbackType.ByInteraction && GetFeedbackType(questionData) == InteractionFeedbackType.ByInteraction;
        // For example, if the old type is not ByInteraction and the new one is ByInteraction, the
        // flag is false and every old feedback layer except try-again is dropped.
        if (!sameFeedbackType)
        {
            // The layers are copied to a list first, so the removals below don't change the
            // collection being filtered.
            var slideLayersToRemove = slide.SubSlides
                .ToList()
                .Where(slideLayer => slideLayer != tryAgainSlideLayer && existingInteraction.IsFeedbackSubSlide(slideLayer))
                .ToList();
            foreach (ISubSlide slideLayer in slideLayersToRemove)
            {
                slide.SubSlides.Remove(slideLayer);
            }
        }

        // This snapshot of submit triggers from before the removal is later used to tell old
        // triggers from ones that appear afterwards.
        var triggers = slide.GetAllTriggers()
            .Where(trigger =>
            {
                return trigger.Data.Action == Action.submitInteraction;
            })
            .ToList();

        // the preserveSubslidesWhenRemoved which has to be done before the interaction is deleted. 
        existingInteraction.PreserveSubslidesWhenRemoved = true;
        slide.Shapes.Remove(existingInteraction);

        var interaction = CreateInteraction(slide);

        interaction.Placeholder = placeholder;
        interaction.Location = location;
        
        // okay one more quirk in that the preserve above only works for for Accept, Try Again, Respond etc.
        interaction.TryAgainFeedbackSubslide = tryAgainSlideLayer;

        // remove any not in new interaction
        foreach (var trigger in slide.GetAllTriggers().Where(trigger =>
                 {
                     return trigger.Data.Action == Action.submitInteraction;
                 }).ToList())
        {
            if (!triggers.Contains(trigger))
            {
                slide.Triggers.Remove(trigger);
            }
            else
            {
                trigger.Data.SubmitInteractionGuid = interaction.Guid;
            }
        }

        // The correct and incorrect layers are only reattached when they were spared by the
        // removal step above.
        if (sameFeedbackType)
        {
            interaction.CorrectFeedbackSubslide = correctFeedbackSubSlide;
            interaction.IncorrectFeedbackSubslide = incorrectFeedbackSubslide;
        }

        interaction.Attempts = attempts;
        interaction.Shuffle = shuffle;
        AddFeedback(interaction, questionData);
        PopulateInteraction(interaction, questionData);

        // The storyline context is resolved from the container so the form view reflects the
        // rebuilt interaction.
        var storylineContext = Autofac.ResolutionExtensions.Resolve<IStorylineContext>(Zaldaren.Configuration.ContainerFactoryBase.Container);
        storylineContext.RefreshFormView();

        return slide;
    }

    private InteractionFeedbackType GetFeedbackType(AiConnectQuestionsResponseOutputData questionData)
    {
        // A null or unmatched string falls back to DefaultFeedbackType. Enum.TryParse is
        // case-sensitive here and also accepts numeric strings.
        return Enum.TryParse(questionData.FeedbackType, out InteractionFeedbackType result)
            ? result
            : DefaultFeedbackType;
    }

    private void AddFeedback(IInteractionBaseShape interaction, AiConnectQuestionsResponseOutputData questionData)
    {
        // For any type other than ByInteraction, only the type is set and no question-level layers
        // are created.
        interaction.FeedbackType = GetFeedbackType(questionData);

        if (interaction.FeedbackType != InteractionFeedbackType.ByInteraction)
        {
            return;
        }

        // Correct and incorrect feedback text goes onto layers only with feedback by question. Empty text
        // leaves the layer's default text unchanged.
        interaction.CreateInteractionSubSlides();
        if (!string.IsNullOrEmpty(questionData.FeedbackCorrect))
        {
            AddFeedbackText(interaction.CorrectFeedbackSubslide, questionData.FeedbackCorrect);
        }

        if (!string.IsNullOrEmpty(questionData.FeedbackIncorrect))
        {
            AddFeedbackText(interaction.IncorrectFeedbackSubslide, questionData.FeedbackIncorrect);
        }
    }

    private void PopulateInteraction(IInteractionBaseShape interaction, AiConnectQuestionsResponseOutputData questionData)
    {
        interaction.TitleText = questionData.Question;

        // Each answer adds one choice, and an answer is skipped when AddChoice returns something
        // that is not an IShape. A correct answer is checked when the choice is a checked button,
        // and it is always marked correct in its scoring data.
        foreach (var answer in questionData.Answers)
        {
            if (interaction.AddChoice() is not IShape choice)
            {
                continue;
            }

            choice.Text = answer.Value;
            if (answer.Correct)
            {
                if (choice is ICheckedButton checkedButton)
                {
                    checkedButton.Checked = true;
                }

                choice.GetScoringDataInstance().Correct = true;
            }

            // Unlike the question-level texts, the explanation is passed on even when it is empty.
            AddChoiceFeedbackText(interaction, choice, answer.Explanation);
        }
    }

    private void AddChoiceFeedbackText(IInteractionBaseShape interaction, IShape shape, string explanation)
    {
        // With feedback by question, so no per-choice feedback layer is made.
        if (interaction.FeedbackType == InteractionFeedbackType.ByInteraction)
        {
            return;
        }

        // ShowFeedback is set before CreateChoiceSubSlides is called.
        IScoringData scoringData = shape.GetScoringDataInstance();
        scoringData.ShowFeedback = true;

        interaction.CreateChoiceSubSlides();

        Guid feedbackGuid = scoringData.FeedbackGuid;
        // The choice's layer is found on the root slide by its FeedbackGuid. If nothing matches,
        // null is passed on.
        ISubSlide feedBackSubSlide = shape.Slide.RootSlide.SubSlides.FirstOrDefault(s => s.Guid == feedbackGuid);

        AddFeedbackText(feedBackSubSlide, explanation);
    }

    private void AddFeedbackText(ISubSlide subSlide, string feedbackText)
    {
        // When the layer has no feedback text box, nothing is written.
        ITextBox feedbackTextBox = InteractionBase.GetSubSlideFeedbackTextBox(subSlide);
        if (feedbackTextBox is not null)
        {
            feedbackTextBox.Text = feedbackText;
        }
    }
}
