/*
 * Builds the player data that a quiz or survey interaction publishes. This includes review-mode
 * actions that show or disable its shapes, and the submit action that evaluates the interaction or
 * handles a missing answer. It also picks the player layout used once the question is answered and
 * builds the bwInteraction record that carries points, tracking and LMS fields. ShouldAOInclude
 * works out whether the interaction is reported, by matching the project's LMS result quiz against
 * the quizzes this interaction belongs to. CreateInteraction joins the points, inclusion and LMS
 * text helpers into one object.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using ElbeLia.Quiz;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Shapes;

public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape
{
    #region Methods

    #region Review Mode

    /// <summary>
    /// Adds the review mode actions to the interaction.
    /// If a shape does not support review mode, it may be disabled.
    /// </summary>
    /// <param name="service"></param>
    /// <param name="actReviewMode"></param>
    /// <param name="actReviewShowCorrectIncorrect"></param>
    /// <param name="s"></param>
    protected virtual void AddReviewModeActions(IPlayerService service,
        bwActionGroup actReviewMode, bwActionGroup actReviewShowCorrectIncorrect, 
                            IShape s)
    {
        // The path is read before branching because both branches and the disable loop below use
        // it.
        var objectStatePath = GetPathForReviewMode(s);

        if (ShouldAddReviewModeAction(s))
        {
            s.SupportsReview = true;
            // State actions for the review state go only into the show-correct/incorrect group;
            // the plain review-mode group gets just the disable actions below.
            var actions = s.GetObjectStateActions(service, null, ReviewName, objectStatePath);
            foreach (var act in actions)
            {
                actReviewShowCorrectIncorrect.AddAction(act);
            }
        }
        else
        {
            s.SupportsReview = false;
        }

        var additional = GetExtraPathsForDisableInReviewMode(s);
        // The shape's own path joins the extra paths, so the shape is disabled in review mode
        // whether or not it supports review.
        additional.Add(objectStatePath);

        foreach (var additionalStatePath in additional)
        {
            // Each path gets a disable action in both groups, so the shape cannot be used in
            // either kind of review.
            actReviewMode.AddAction(new bwActSetEnabled(additionalStatePath, false));
            actReviewShowCorrectIncorrect.AddAction(new bwActSetEnabled(additionalStatePath, false));
        }
    }

    /// <summary>
    /// Indicates if we are showing Review Mode for this
    /// interaction or not.
    /// </summary>
    protected virtual bool HasReviewMode => GetQuizzesForPublish().Count > 0;

    #endregion

    #region LMS

    /// <summary>
    /// The LMS ID is only the interaction type's name, so two interactions of the same type report
    /// the same ID.
    /// </summary>
    private string LmsID => InteractionType.ToString();

    private string LmsText
    {
        get
        {
            var text = DefaultName;
            // Only an exactly empty title falls back to DefaultName; a whitespace-only title is
            // kept here, unlike in LmsTextForLanguage.
            if (TitlePlainText != string.Empty)
            {
                text = TitlePlainText;
            }

            return text;
        }
    }

    private string LmsTextForLanguage(Zaldaren.Translation.ILanguage language)
    {
        var text = TitlePlainTextForLanguage(language);
        // A null, empty or whitespace-only title in that language falls back to DefaultName.
        if (!string.IsNullOrWhiteSpace(text))
        {
            return text;
        }

        return DefaultName;
    }

    private bool ShouldAOInclude
    {
        get
        {
            var shouldAOInclude = false;

            // Get all quizzes
            var quizzes = new List<IQuiz>();

            // If this is a question bank question, we need to go through all of the 
            // scenes and find quizzes from the Question Bank Slide
            if (IsQuestionBankQuestion)
            {
                // A question bank question collects the quizzes of every bank slide whose question
                // scene holds this slide. A slide found through several bank slides may add the
                // same quiz more than once, which only matters as a membership test below.
                foreach (var scene in Project.Scenes)
                {
                    foreach (var slide in scene.Slides)
                    {
                        if (slide is not IQuestionBankSlide questionBankSlide)
                            continue;

                        var questionScene = questionBankSlide.GetQuestionBankScene();

                        // A bank slide with no question scene counts as not containing this slide.
                        if (questionScene?.Slides.Contains(Slide as ISlide) ?? false)
                        {
                            quizzes.AddRange(
                                GetQuizzesForPublishFromQuestionBankSlide(questionBankSlide));
                        }
                    }
                }
            }
            else
            {
                quizzes.AddRange(GetQuizzesForPublish());
            }

            // A null result quiz means no LMS result slide quiz exists, and the property stays
            // false.
            var resultQuiz = (Slide.Project as Story).QuizManager.GetLMSResultSlideQuiz();

            if (resultQuiz != null)
            {
                // In Questions mode the interaction is included only when the result quiz itself
                // is one of its quizzes, compared by reference.
                if (resultQuiz.ResultsMode == QuizResultsMode.Questions)
                {
                    // Check if there is a quiz with the same result as this.
                    foreach (var q in quizzes)
                    {
                        if (q != resultQuiz)
                            continue;

                        shouldAOInclude = true;
                        break;
                    }
                }
                else
                {
                    // Quiz results reporting mode
                    // get a list of all the questions referenced by the results page
                    // then check to see if the list contains the given interactions
                    // if it does, true, else false
                    foreach (var qdata in resultQuiz.ResultsDataList)
                    {
                        // In any other mode, the first results entry whose ID equals one of the
                        // quizzes' ResultSlideGuid returns true at once; no match leaves the value
                        // false.
                        var qdataid = qdata.ID;

                        foreach (var q in quizzes)
                        {
                            if (q.ResultSlideGuid != qdataid)
                                continue;

                            // This quiz is represented in a result slide
                            // Report it
                            return true;
                        }
                    }
                }
            }

            return shouldAOInclude;
        }
    }

    #endregion

    /// <summary>
    /// Gets a condition which checks if one of the shapes in choice shapes
    /// is checked.
    /// </summary>
    /// <returns></returns>
    protected virtual bwCondition GetValidCondition(ITrigger itrigger)
    {
        // Builds an OR over every choice shape, so the condition holds when at least one choice is
        // checked.
        var groupOrStatement = new bwOr();

        foreach (var d in ChoiceShapes.AsReadOnly())
        {
            // Keys are made relative to the trigger when one is given, and otherwise relative to
            // the slide.
            var path = itrigger != null ? itrigger.GetRelativeKey(d, Slide) : Slide.GetRelativeKey(d, Slide);
            // The choice's "_checked" value is compared with the string "true".
            groupOrStatement.AddCompare(
                eCompareOp.eq,
                path + "._checked",
                eValueType.boolean,
                "true",
                eValueType.str);
        }

        return new bwCondition(groupOrStatement);
    }

    public virtual bwAction GetSubmitAction(ITrigger itrigger, string relativePath)
    {
        // The interaction ID is prefixed with relativePath only when that path is non-empty.
        var evalAction = new bwActEvalInteraction(
            string.IsNullOrEmpty(relativePath)
                ? InteractionID
                : PlayerUtils.BuildPath(relativePath, InteractionID));

        // Evaluation runs only when the valid condition holds, that is, when some choice is
        // checked.
        var ifThen = new bwActIfThen(GetValidCondition(itrigger));

        ifThen.AddThenAction(evalAction);


        // A skippable survey with nothing checked advances to the next slide instead of showing a
        // prompt.
        if (IsSurvey && UserMaySkip)
        {
            //Pressing submit without a choice moves to the next slide for skippable survey objects
            var goToNextSlide = new bwActTriggerNextSlide();
            ifThen.AddElseAction(goToNextSlide);
        }
        else
        {
            // The "unified" player shows the built-in invalid prompt; other players go to
            // InvalidPromptSlide in the message scene, opened in the "MessageWnd" slide frame.
            var invalidPromptAction = ((IPlayerContentProvider)Project).PlayerFrameData.PlayerType == "unified"
                ? new bwPrompt(bwPromptType.InvalidPrompt, null)
                : (bwAction)new bwActGotoAndPlay(
                    PlayerUtils.BuildPath("_player",
                        Project.MessageSceneName, "InvalidPromptSlide"),
                    eSlideMapLinkType.action, "MessageWnd", eWndType.slideframe);
            
            ifThen.AddElseAction(invalidPromptAction);
        }

        return ifThen;
    }

    public string GetPlayerLayoutName()
    {
        var slideTypeName = IsSurvey
            ? "Survey Questions Answered"
            : "Quiz Questions Answered";

        var layoutName = Project
            .PlayerData
            .GetLayoutNameForSlideType(slideTypeName);

        // A slide without navigation data of its own keeps the player's default features.
        var nav = Slide.RootSlide.HasSlideNavigationData
            ? Zaldaren.Design.Publish.Player.SlideNavigationData.CopyFrom(Slide.RootSlide.SlideNavigationData)
            : new Zaldaren.Design.Publish.Player.SlideNavigationData();

        // The revisit setting switches next/previous buttons and gestures together, and submit is
        // always hidden for the answered-question layout.
        var revisitNavEnabled = EnableRevisitNavigation;
        nav.NextButton = revisitNavEnabled;
        nav.PreviousButton = revisitNavEnabled;
        nav.NextGesture = revisitNavEnabled;
        nav.PreviousGesture = revisitNavEnabled;
        nav.SubmitButton = false;


        // When this navigation matches the slide type's stock layout, that layout's name is
        // reused; otherwise a name is taken for these navigation settings.
        if (Project.PlayerData.LayoutsEqual(slideTypeName, nav))
        {
            return layoutName;
        }

        return Project.PlayerData.GetLayoutNameFromNavData(slideTypeName, nav);
    }

    private int GetInteractionMaxPointsForPublish()
    {
        // For per-choice scoring the maximum is the highest single choice's points, starting from
        // 0. For example, choices worth 5, 10 and -2 give 10, and no choices or only negative ones
        // give 0.
        if (ScoreType == InteractionScoreType.ByChoice)
        {
            int points = 0;
            foreach (IScoringDataProvider dataProvider in Choices)
            {
                IScoringData scoringData = dataProvider.GetScoringDataInstance();
                if (scoringData.Points > points)
                {
                    points = scoringData.Points;
                }
            }
            return points;
        }

        // Any other score type uses the interaction's own MaxPoints.
        return MaxPoints;
    }

    private bwInteraction CreateInteraction(IPlayerService service)
    {
        // Skipping is enabled only for surveys. LMSText uses the publish language when languages
        // are combined into one folder, the primary language for non-localized output, and
        // otherwise the title-based LmsText.
        return new bwInteraction
        {
            Type = PublishInteractionType, Id = InteractionID,
            MaxPoints = GetInteractionMaxPointsForPublish(),
            IsSurvey = IsSurvey,
            IsTracked = IsTracked, AOInclude = ShouldAOInclude,
            SkipEnabled = UserMaySkip && IsSurvey,
            LMSId = LmsID,
            LMSText = service.LanguageOutputType == Zaldaren.Windows.Forms.Publishing.LanguageOutputType.CombinedIntoOneFolder
                ? LmsTextForLanguage(service.PublishSettings.Language)
                : service.LanguageOutputType == Zaldaren.Windows.Forms.Publishing.LanguageOutputType.NonLocalizedNoMultilingualFolder
                    ? LmsTextForLanguage(Project.Languages.PrimaryLanguage)
                    : this.LmsText
        };
    }


    #endregion
}
