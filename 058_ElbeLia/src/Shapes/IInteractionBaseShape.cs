/*
 * Sets out the shared contract for quiz interaction shapes. Each is a titled panel of choices,
 * with an optional media shape, plus scoring, points, attempts, shuffle, submission, branching and
 * shortcut-key settings. Feedback subslides cover each outcome: correct, incorrect, try again,
 * review, thank you and results. Methods cover choice editing, subslide upkeep, layout, change
 * notifications and building player actions for submitting and moving between slides. It inherits
 * IQuizzableItem and also declares ExcludeFromQuizId, so every implementer handles adding,
 * removing and querying quiz exclusions.
 */
using Bridgewater = Zaldaren.Bridgewater;
using Enums = Zaldaren.Enums;
using Undo = Zaldaren.Undo;
using Dalretro.Audio;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using ElbeLia.Quiz;
using System.Windows.Forms;

namespace ElbeLia.Shapes
{
    public interface IInteractionBaseShape : IDragDropPanelShape, ISwfBaseShape, IInteraction, IReviewRetryModeVars, IQuizzableItem
    {
        bool ShowInteractionTryAgainFeedback { get; set; }

        IShape MediaShape { get; set; }

        string TitlePlainText { get; }

        ISubSlide TryAgainFeedbackSubslide { get; set; }

        ISubSlide CorrectFeedbackSubslide { get; set; }

        /// <summary>
        /// The plain feedback subslides have setters, while the Custom variants are get-only here.
        /// Callers can read the custom layers through this interface but cannot replace them.
        /// </summary>
        ISubSlide CustomCorrectFeedbackSubslide { get; }

        ISubSlide CustomIncorrectFeedbackSubslide { get; }

        ISubSlide CustomReviewFeedbackSubslide { get; }

        ISubSlide CustomThankYouFeedbackSubslide { get; }

        ISubSlide CustomTryAgainFeedbackSubslide { get; }

        ISubSlide IncorrectFeedbackSubslide { get; set; }

        ISubSlide ResultsFeedbackSubSlide { get; set; }

        ISubSlide ReviewFeedbackSubslide { get; set; }

        ISubSlide ThankYouFeedbackSubslide { get; set; }

        IShape TitleBox { get; set; }

        string TitleText { get; set; }

        bool UserMaySkip { get; set; }

        bool EnableRevisitNavigation { get; set; }

        InteractionScoreType ScoreType { get; set; }

        string SelectedStepIndexVariable { get; }

        Keys ShortcutKeys { get; set; }

        /// <summary>
        /// These two are read-only and share enum types with the settable ScoreType and
        /// FeedbackType. They expose the values an implementer supports next to the values
        /// currently chosen.
        /// </summary>
        InteractionScoreType SupportedScoreTypes { get; }

        InteractionFeedbackType SupportedFeedbackTypes { get; }

        InteractionSubmissionType SubmissionType { get; set; }

        Guid SoundGuid { get; set; }

        bool Shuffle { get; set; }

        int IncorrectPoints { get; set; }

        string InteractionID { get; }

        int CorrectPoints { get; set; }

        bool IsAnyChildSelectedInHeirarchy { get; }

        bool ShowAddButton { get; }

        PointF AddButtonPoint { get; }

        InteractionAttempts Attempts { get; set; }

        string ChoiceDefaultRtf { get; }

        /// <summary>
        /// Choices holds scoring providers as an IList, while ChoiceShapes holds the shapes as a
        /// concrete List; the two are separate members.
        /// </summary>
        IList<IScoringDataProvider> Choices { get; }

        List<IShape> ChoiceShapes { get; }

        string CurrentQuizVar { get; }

        InteractionFeedbackType FeedbackType { get; set; }

        /// <summary>
        /// Read-only int, separate from the settable Attempts value of type InteractionAttempts.
        /// </summary>
        int AttemptsCount { get; }

        string InteractionName { get; }

        ElbeLia.Shapes.Interactions.InteractionType InteractionType { get; }

        bool IsSurvey { get; }

        bool PreserveSubslidesWhenRemoved { get; set; }

        int MaxChoices { get; set; }

        bool SupportsShuffle { get; }

        bool ShowInteractionReviewFeedback { get; set; }

        bool ShowInteractionCorrectFeedback { get; set; }

        bool ShowInteractionIncorrectFeedback { get; set; }

        bool ShowInteractionThankYouFeedback { get; set; }

        InteractionBranchType BranchType { get; set; }

        bool IsInteractionAccessible { get; }

        string ChoiceIdFromId(string id);

        void NotifyChange();

        bool ExcludeFromQuizId(Guid guid);

        ISubSlide GetSubSlide(Guid guid);

        /// <summary>
        /// Stored feedback text is keyed either by feedback slide type or by choice. Both setters
        /// take an optional undo group that defaults to null.
        /// </summary>
        string GetStoredFeedbackText(FeedbackSlideType feedbackSlideType);

        string GetStoredFeedbackText(IScoringDataProvider choice);

        void SetStoredFeedbackText(FeedbackSlideType feedbackSlideType, string feedback, Undo.IUndoGroup undo = null);

        void SetStoredFeedbackText(IScoringDataProvider choice, string feedback, Undo.IUndoGroup undo = null);

        void BeginImporting();

        void EndImporting();

        void AddGroupId(IShape shape);

        void ForceChoiceLayout();

        /// <summary>
        /// addToHistory defaults to true; passing false removes the choice without adding a history
        /// entry.
        /// </summary>
        void RemoveChoice(IScoringDataProvider choice, bool addToHistory = true);

        void EnsureReviewSubSlide();

        void UpdateChoiceSubSlides();

        void CreateChoiceSubSlides();

        ISubSlide GetSingleWrongChoiceSubslide();

        void RemoveUnshownChoiceSubslides();

        void ResetChoiceStates(IShape choice);

        /// <summary>
        /// The Notify members report changes to the shape: layout changes, slides added or removed,
        /// slide resizes, header removal, slide retrieval and the writing of a player slide base.
        /// </summary>
        void NotifyLayoutChanged();

        void NotifySlideAdded(ISlideBase slide);

        void NotifySlideBaseWrite(Bridgewater.Player.Objects.bwSlideBase slideBase);

        void NotifyHeaderRemoved();

        bool ShapeIsDragItem(IShape shape);

        bool ShapeIsDropTarget(IShape shape);

        bool ShapeIsInteractive(IShape s);

        void NotifySlideRemoved(ISlideBase slide);

        void NotifySlideResized();

        void NotifyGettingSlide();

        void ApplyLayout(Enums.PlaceholderType type);

        void PositionMediaShape(IShape mediaShape);

        /// <summary>
        /// Returns a player action for submitting. It takes the trigger and a relative path, while
        /// the navigation builders below take no trigger.
        /// </summary>
        Zaldaren.Bridgewater.Player.Actions.bwAction GetSubmitAction(Zaldaren.Design.Triggers.ITrigger itrigger, string relativePath);

        Bridgewater.Player.Actions.bwAction GetNextAction();

        /// <summary>
        /// The quiz list is optional and defaults to null, so a call without it passes no quizzes.
        /// </summary>
        Bridgewater.Player.Actions.bwAction GetNextUnansweredSlideAction(IList<Zaldaren.Design.Publish.IQuiz> quizzes = null);

        List<Zaldaren.Design.Publish.IQuiz> GetQuizzesForPublish();

        /// <summary>
        /// Both Ensure methods take the player service and the player slide base being written.
        /// </summary>
        void EnsureNextSlideActionExists(Zaldaren.Player.IPlayerService service, Bridgewater.Player.Objects.bwSlideBase slideBase);

        void EnsurePrevSlideActionExists(Zaldaren.Player.IPlayerService service, Bridgewater.Player.Objects.bwSlideBase slideBase);

        void CreateInteractionSubSlides();

        void CheckTitleBox(bool forceCreate);

        bool CanPaste(IReadOnlyList<IShape> shapes);

        void AssignAccessibility(IAccessibleShape shape, Bridgewater.Player.Accessibility.bwIAccessibility accObj);

        Zaldaren.Bridgewater.Player.Actions.bwAction GetNextViewedSlideAction();

        /// <summary>
        /// Returns an IScoringDataProvider, the same element type that Choices holds.
        /// </summary>
        Zaldaren.Design.IScoringDataProvider AddChoice();

        string GetPlayerLayoutName();
    }
}
