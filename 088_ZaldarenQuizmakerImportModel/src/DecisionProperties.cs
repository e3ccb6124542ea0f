/*
 * Builds a flat snapshot of a question slide's decision settings by reading the source object's
 * properties through reflection, so the importer never binds to the source types. The constructor
 * reads scoring and feedback values first, then adds optional groups only when the source type
 * exposes them: case sensitivity, a Likert scale, result-slide options, and feedback hyperlinks
 * and sounds. Feedback sounds are looked up through the owning slide's project and extracted into
 * the project's temp folder. Every property has a private setter except QuestionType, so all other
 * values are fixed once construction ends.
 */
using System.Collections;
using System.Reflection;
using System;
using System.Collections.Generic;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class DecisionProperties : ImportBase
{
	/// <summary>
	/// decisionShape must be non-null because its runtime type drives every lookup. Any property
	/// that GetProperty reads without a HasProperty guard must exist on the source object, or
	/// reflection throws.
	/// </summary>
	public DecisionProperties(object decisionShape, SlideBase slide)
    {
        object resultSlideProps = decisionShape;
        Type localType = decisionShape.GetType();

        this.Choices = [];
        this.LikertScaleItems = [];

        // QuestionType keeps its default unless the slide is a Question, and that default decides
        // whether MaxEssayChars is read further down.
        Question? question = slide as Question;
        if (question is not null)
        {
            this.QuestionType = question.QuestionType;
        }

        this.Guid = GetProperty<System.Guid>(resultSlideProps, "Guid");
        int type = GetProperty<int>(resultSlideProps, "Type");
        // Graded is true only when the raw Type is exactly 1. For example, Type 0 or 2 gives
        // false.
        this.Graded = (1 == type);
        this.Points = GetProperty<int>(resultSlideProps, "Points");
        this.PartialCredit = GetProperty<int>(resultSlideProps, "PartialCredit");
        this.Attempts = GetProperty<int>(resultSlideProps, "Attempts");
        this.FeedbackType = GetProperty<int>(resultSlideProps, "FeedbackType");
        this.ScoreType = GetProperty<int>(resultSlideProps, "ScoreType");
        this.Shuffle = GetProperty<bool>(resultSlideProps, "Shuffle");
        this.UserMaySkip = GetProperty<bool>(resultSlideProps, "UserMaySkip");

        // Each choice is kept only when its runtime type name is exactly Answer or NumericAnswer,
        // and every other item type is skipped. A missing or null Choices value leaves the list
        // empty rather than null.
        IEnumerable? choicesEnumerable = GetProperty<IEnumerable>(resultSlideProps, "Choices");
        if (choicesEnumerable is not null)
        {
            foreach (object answer in choicesEnumerable)
            {
                string answerType = answer.GetType().Name;
                if (answerType == "Answer" || answerType == "NumericAnswer")
                {
                    this.Choices.Add(new Answer(answer));
                }
            }
        }

        // TitleBoxGuid stays Guid.Empty when the source has no title box object.
        object? titleBox = GetProperty<object>(resultSlideProps, "TitleBox");
        if (titleBox is not null)
        {
            this.TitleBoxGuid = GetProperty<System.Guid>(titleBox, "Guid");
        }

        this.ShowCorrectFeedback = GetProperty<bool>(resultSlideProps, "ShowCorrectFeedback");
        this.CorrectFeedbackText = GetProperty<string>(resultSlideProps, "CorrectFeedbackText");
        this.ShowIncorrectFeedback = GetProperty<bool>(resultSlideProps, "ShowIncorrectFeedback");
        this.IncorrectFeedbackText = GetProperty<string>(resultSlideProps, "IncorrectFeedbackText");

        // CaseSensitive stays false for source types that do not expose this property, such as
        // non-text questions.
        if (HasProperty(resultSlideProps, "CaseSensitive"))
        {
            this.CaseSensitive = GetProperty<bool>(resultSlideProps, "CaseSensitive");
        }

        // Every scale item is kept as an Answer with no filtering by type name, unlike Choices.
        if (HasProperty(resultSlideProps, "LikertScale"))
        {
            object likertScale = GetProperty<object>(resultSlideProps, "LikertScale");
            this.LikertShowNumbers = GetProperty<bool>(likertScale, "ShowNumbers");

            IEnumerable? likertScaleItemsEnumerable = GetProperty<IEnumerable>(likertScale, "ScaleItems");
            if (likertScaleItemsEnumerable is not null)
            {
                foreach (object answer in likertScaleItemsEnumerable)
                {
                    this.LikertScaleItems.Add(new Answer(answer));
                }
            }
        }

        if (this.QuestionType == QuestionType.Essay)
        {
            this.MaxEssayChars = GetProperty<int>(resultSlideProps, "MaxEssayChars");
        }

        // This test, like HasProperty, looks only for a public property named ResultQuestionType.
        // When it fails, every result-slide field in the block keeps its default (0, false or
        // null).
        if (localType.GetProperty("ResultQuestionType") != null)
        {
            this.ResultQuestionType = GetProperty<int>(resultSlideProps, "ResultQuestionType");
            this.EnableQuizReview = GetProperty<bool>(resultSlideProps, "EnableQuizReview");
            this.AllowEmail = GetProperty<bool>(resultSlideProps, "AllowEmail");
            this.AllowPrint = GetProperty<bool>(resultSlideProps, "AllowPrint");
            this.IncludePrintName = GetProperty<bool>(resultSlideProps, "IncludePrintName");
            this.EmailAddress = GetProperty<string>(resultSlideProps, "EmailAddress");
            this.EnableQuizReview = GetProperty<bool>(resultSlideProps, "EnableQuizReview");
            this.DisplaySlide = GetProperty<bool>(resultSlideProps, "DisplaySlide");
            this.ShowReviewResponses = GetProperty<bool>(resultSlideProps, "ShowReviewResponses");
            this.ResultFinishAction = GetProperty<int>(resultSlideProps, "ResultFinishAction");
            this.FinishUrl = GetProperty<string>(resultSlideProps, "FinishUrl");
        }

        // The hyperlink table stays null when the property is absent. GetHyperlinks also returns
        // null for a null source or an empty Hyperlinks value.
        if (HasProperty(resultSlideProps, "CorrectHyperlinkSource"))
        {
            object? correctHyperlinkSource = GetProperty<object>(resultSlideProps, "CorrectHyperlinkSource");
            this.CorrectFeedbackHyperlinks = Hyperlink.GetHyperlinks(correctHyperlinkSource);
        }

        // A sound is attached only if each step succeeds: the trigger exists, it has Data,
        // PlaySoundGuid is not Guid.Empty, and the project finds an asset with that GUID. If any
        // step fails, CorrectFeedbackAudioAsset stays null.
        if (HasProperty(resultSlideProps, "CorrectTrigger"))
        {
            object? correctTriggerSource = GetProperty<object>(resultSlideProps, "CorrectTrigger");
            if (correctTriggerSource is not null)
            {
                object? correctData = GetProperty<object>(correctTriggerSource, "Data");
                if (correctData is not null)
                {
                    System.Guid playSoundGuid = GetProperty<System.Guid>(correctData, "PlaySoundGuid");
                    if (playSoundGuid != System.Guid.Empty)
                    {
                        object? audioFile = slide.Project.FindAsset(playSoundGuid);
                        if (audioFile is not null)
                        {
                            this.CorrectFeedbackAudioAsset = new Asset(audioFile, slide.Project.TempFolder);
                        }
                    }
                }
            }
        }

        // A FeedbackBranch is always built, so the source must expose CorrectFeedbackBranch. Its
        // Type and BranchGuid are read from whatever object that property returns.
        object? correctFeedbackBranch = GetProperty<object>(resultSlideProps, "CorrectFeedbackBranch");
        this.CorrectFeedbackBranch = new FeedbackBranch(correctFeedbackBranch);

        if (HasProperty(resultSlideProps, "IncorrectHyperlinkSource"))
        {
            object? incorrectHyperlinkSource = GetProperty<object>(resultSlideProps, "IncorrectHyperlinkSource");
            this.IncorrectFeedbackHyperlinks = Hyperlink.GetHyperlinks(incorrectHyperlinkSource);
        }

        // This mirrors the correct-feedback sound lookup. The incorrect sound is also resolved
        // through slide.Project and copied into its TempFolder.
        if (HasProperty(resultSlideProps, "IncorrectTrigger"))
        {
            object? incorrectTriggerSource = GetProperty<object>(resultSlideProps, "IncorrectTrigger");
            if (incorrectTriggerSource is not null)
            {
                object? incorrectData = GetProperty<object>(incorrectTriggerSource, "Data");
                if (incorrectData is not null)
                {
                    System.Guid playSoundGuid = GetProperty<System.Guid>(incorrectData, "PlaySoundGuid");
                    if (playSoundGuid != System.Guid.Empty)
                    {
                        object? audioFile = slide.Project.FindAsset(playSoundGuid);
                        if (audioFile is not null)
                        {
                            this.IncorrectFeedbackAudioAsset = new Asset(audioFile, slide.Project.TempFolder);
                        }
                    }
                }
            }
        }

        object? incorrectFeedbackBranch = GetProperty<object>(resultSlideProps, "IncorrectFeedbackBranch");
        this.IncorrectFeedbackBranch = new FeedbackBranch(incorrectFeedbackBranch);
    }

    public bool CaseSensitive { get; private set; }
    public List<Answer> Choices { get; private set; }
    public Asset? CorrectFeedbackAudioAsset { get; private set; }
    public FeedbackBranch CorrectFeedbackBranch { get; private set; }
    public Hashtable? CorrectFeedbackHyperlinks { get; private set; }
    public string CorrectFeedbackText { get; private set; }
    public bool DisplaySlide { get; private set; }
    public string EmailAddress { get; private set; }
    public bool EnableQuizReview { get; private set; }
    public int FeedbackType { get; private set; }
    public string FinishUrl { get; private set; }
    public bool Graded { get; private set; }
    public Guid Guid { get; private set; }
    public bool IncludePrintName { get; private set; }
    public Asset? IncorrectFeedbackAudioAsset { get; private set; }
    public FeedbackBranch IncorrectFeedbackBranch { get; private set; }
    public Hashtable? IncorrectFeedbackHyperlinks { get; private set; }
    public string IncorrectFeedbackText { get; private set; }
    public List<Answer> LikertScaleItems { get; private set; }
    public bool LikertShowNumbers { get; private set; }
    public int MaxEssayChars { get; private set; }
    public int PartialCredit { get; private set; }
    public int Points { get; private set; }
    /// <summary>
    /// This is the only property with a public setter, so callers can override the type copied from
    /// the slide after construction.
    /// </summary>
    public QuestionType QuestionType { get; set; }
    public int ResultFinishAction { get; private set; }
    public int ResultQuestionType { get; private set; }
    public int ScoreType { get; private set; }
    public bool ShowCorrectFeedback { get; private set; }
    public bool ShowIncorrectFeedback { get; private set; }
    public bool ShowReviewResponses { get; private set; }
    public bool Shuffle { get; private set; }
    public Guid TitleBoxGuid { get; private set; }
    public bool UserMaySkip { get; private set; }
    public int Attempts { get; private set; }
    public bool AllowEmail { get; private set; }
    public bool AllowPrint { get; private set; }
}
