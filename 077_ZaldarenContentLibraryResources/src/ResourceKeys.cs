/*
 * Collects compile-time string keys, each declared with nameof so that its value is exactly its
 * identifier; for example, PoseAngry holds "PoseAngry". The keys fall into families by prefix:
 * phrases starting with A or An, the BuiltIn groups, crop types, download messages, Expression and
 * Pose variants, perspectives, question types and result-slide kinds. Because every member is
 * const, callers in other assemblies embed the text at compile time. Renaming a member changes
 * both the identifier and the text it yields. The list is mostly alphabetical, but some families
 * keep their own internal order.
 */
namespace Zaldaren.ContentLibrary.Resources;

public static class ResourceKeys
{
    /// <summary>
    /// The six question and result phrases here (AGradedQuestion, ASurveyQuestion,
    /// AFreeFormQuestion, AGradedResult, ASurveyResult, ABlankResult) share their suffixes with the
    /// six slide-kind constants in SlideTypeKeys. Their values differ, though: nameof gives
    /// "AGradedQuestion" here, while SlideTypeKeys holds a snake_case literal.
    /// </summary>
    public const string ABlankResult = nameof(ABlankResult);
    public const string AChartGraph = nameof(AChartGraph);
    public const string AClosing = nameof(AClosing);
    public const string AContent = nameof(AContent);
    public const string AFreeFormQuestion = nameof(AFreeFormQuestion);
    public const string AGradedQuestion = nameof(AGradedQuestion);
    public const string AGradedResult = nameof(AGradedResult);
    public const string Alphabetical = nameof(Alphabetical);
    public const string AndCancelDownload = nameof(AndCancelDownload);
    public const string AndDownloadFrom360 = nameof(AndDownloadFrom360);
    public const string AndInsert = nameof(AndInsert);
    public const string AndReplace = nameof(AndReplace);
    public const string AnInteraction = nameof(AnInteraction);
    public const string AnOpening = nameof(AnOpening);
    public const string AResult = nameof(AResult);
    public const string AScenario = nameof(AScenario);
    /// <summary>
    /// Names ending in Format are plain nameof values like the rest; this holds for this one,
    /// DownloadingTemplateXofYFormat, IllustratedCharacterConfigurationNameFormat,
    /// NSlidesSelectedFormat and SyncingTemplateFormat. Nothing in this class defines or checks
    /// placeholders, so the suffix is only part of the key text.
    /// </summary>
    public const string ASlideFromTemplateFormat = nameof(ASlideFromTemplateFormat);
    public const string ASurveyQuestion = nameof(ASurveyQuestion);
    public const string ASurveyResult = nameof(ASurveyResult);
    public const string ATitleSection = nameof(ATitleSection);
    /// <summary>
    /// BuiltIn is followed by five BuiltIn-prefixed keys in the order graded, survey and free-form
    /// questions, then result slides and legacy result slides; this order is not alphabetical.
    /// </summary>
    public const string BuiltIn = nameof(BuiltIn);
    public const string BuiltInGradedQuestions = nameof(BuiltInGradedQuestions);
    public const string BuiltInSurveyQuestions = nameof(BuiltInSurveyQuestions);
    public const string BuiltInFreeFormQuestions = nameof(BuiltInFreeFormQuestions);
    public const string BuiltInResultSlides = nameof(BuiltInResultSlides);
    public const string BuiltInLegacyResultSlides = nameof(BuiltInLegacyResultSlides);
    public const string Cancel = nameof(Cancel);
    public const string Character = nameof(Character);
    public const string Characters = nameof(Characters);
    public const string ContentLibrary = nameof(ContentLibrary);
    /// <summary>
    /// The three crop-type keys share the CropType prefix, so each value is "CropType" plus the
    /// crop name, for example "CropTypeTorso".
    /// </summary>
    public const string CropTypeHeadshot = nameof(CropTypeHeadshot);
    public const string CropTypeFull = nameof(CropTypeFull);
    public const string CropTypeTorso = nameof(CropTypeTorso);
    /// <summary>
    /// Download, DownloadFailed and the three Downloading keys sit apart from AndCancelDownload,
    /// AndDownloadFrom360 and TheTemplateDownloadDidNot, because the list is sorted by identifier
    /// rather than by topic.
    /// </summary>
    public const string Download = nameof(Download);
    public const string DownloadFailed = nameof(DownloadFailed);
    public const string DownloadingTemplate = nameof(DownloadingTemplate);
    public const string DownloadingTemplates = nameof(DownloadingTemplates);
    public const string DownloadingTemplateXofYFormat = nameof(DownloadingTemplateXofYFormat);
    public const string Essay = nameof(Essay);
    /// <summary>
    /// Expression labels the family, and the twelve Expression-prefixed keys follow it. Each
    /// emotion suffix, from Neutral to Angry, appears again in the same order among the Pose keys
    /// below.
    /// </summary>
    public const string Expression = nameof(Expression);
    public const string ExpressionNeutral = nameof(ExpressionNeutral);
    public const string ExpressionHappy = nameof(ExpressionHappy);
    public const string ExpressionTalking = nameof(ExpressionTalking);
    public const string ExpressionThinking = nameof(ExpressionThinking);
    public const string ExpressionSurprised = nameof(ExpressionSurprised);
    public const string ExpressionAsking = nameof(ExpressionAsking);
    public const string ExpressionDisappointed = nameof(ExpressionDisappointed);
    public const string ExpressionStressed = nameof(ExpressionStressed);
    public const string ExpressionWorried = nameof(ExpressionWorried);
    public const string ExpressionConfused = nameof(ExpressionConfused);
    public const string ExpressionAlarmed = nameof(ExpressionAlarmed);
    public const string ExpressionAngry = nameof(ExpressionAngry);
    /// <summary>
    /// Question-type keys such as FillInTheBlank and HotSpot, and the Matching, Ranking and
    /// Sequence pairs, are mixed alphabetically with unrelated keys, while the six
    /// FreeForm-prefixed keys form one continuous run.
    /// </summary>
    public const string FillInTheBlank = nameof(FillInTheBlank);
    public const string FreeFormDragDrop = nameof(FreeFormDragDrop);
    public const string FreeFormHotspot = nameof(FreeFormHotspot);
    public const string FreeFormPickMany = nameof(FreeFormPickMany);
    public const string FreeFormPickOne = nameof(FreeFormPickOne);
    public const string FreeFormShortcutKeys = nameof(FreeFormShortcutKeys);
    public const string FreeFormTextEntry = nameof(FreeFormTextEntry);
    public const string HotSpot = nameof(HotSpot);
    public const string HowMany = nameof(HowMany);
    public const string IllustratedCharacterConfigurationNameFormat = nameof(IllustratedCharacterConfigurationNameFormat);
    public const string InsertQuestion = nameof(InsertQuestion);
    public const string InUseTemplates = nameof(InUseTemplates);
    public const string LikertScale = nameof(LikertScale);
    public const string MatchingDragDrop = nameof(MatchingDragDrop);
    public const string MatchingDropDown = nameof(MatchingDropDown);
    public const string MultiChoice = nameof(MultiChoice);
    public const string MultiResponse = nameof(MultiResponse);
    public const string Numeric = nameof(Numeric);
    public const string NSlidesSelectedFormat = nameof(NSlidesSelectedFormat);
    public const string PerspectiveFront = nameof(PerspectiveFront);
    public const string PerspectiveLeft = nameof(PerspectiveLeft);
    public const string PerspectiveRight = nameof(PerspectiveRight);
    public const string PickMany = nameof(PickMany);
    public const string PickOne = nameof(PickOne);
    /// <summary>
    /// Pose heads thirty-six Pose-prefixed keys: a headshot variant, the twelve emotions matching
    /// the Expression family, numbered pointers, gestures, held objects, a handshake,
    /// Table-prefixed seated poses and a wheelchair pose.
    /// </summary>
    public const string Pose = nameof(Pose);
    /// <summary>
    /// Three poses come in both a Headshot form and a plain form: Neutral, TablePhone and
    /// TableHeadset. Each Headshot key is declared just before its plain partner, and the two
    /// values differ only by the Headshot suffix.
    /// </summary>
    public const string PoseNeutralHeadshot = nameof(PoseNeutralHeadshot);
    public const string PoseNeutral = nameof(PoseNeutral);
    public const string PoseHappy = nameof(PoseHappy);
    public const string PoseTalking = nameof(PoseTalking);
    public const string PoseThinking = nameof(PoseThinking);
    public const string PoseSurprised = nameof(PoseSurprised);
    public const string PoseAsking = nameof(PoseAsking);
    public const string PoseDisappointed = nameof(PoseDisappointed);
    public const string PoseStressed = nameof(PoseStressed);
    public const string PoseWorried = nameof(PoseWorried);
    public const string PoseConfused = nameof(PoseConfused);
    public const string PoseAlarmed = nameof(PoseAlarmed);
    public const string PoseAngry = nameof(PoseAngry);
    /// <summary>
    /// The pointer series runs from 1 to 5 with no gaps, giving "PosePointer1" through
    /// "PosePointer5".
    /// </summary>
    public const string PosePointer1 = nameof(PosePointer1);
    public const string PosePointer2 = nameof(PosePointer2);
    public const string PosePointer3 = nameof(PosePointer3);
    public const string PosePointer4 = nameof(PosePointer4);
    public const string PosePointer5 = nameof(PosePointer5);
    public const string PoseGesturing = nameof(PoseGesturing);
    public const string PosePointing = nameof(PosePointing);
    public const string PoseThumbsUp = nameof(PoseThumbsUp);
    public const string PoseThumbsDown = nameof(PoseThumbsDown);
    public const string PoseHoldingBriefcase = nameof(PoseHoldingBriefcase);
    public const string PoseHoldingFolder = nameof(PoseHoldingFolder);
    public const string PoseHoldingSign = nameof(PoseHoldingSign);
    public const string PoseHoldingPoster = nameof(PoseHoldingPoster);
    public const string PoseHandshake = nameof(PoseHandshake);
    public const string PoseTablePhoneHeadshot = nameof(PoseTablePhoneHeadshot);
    public const string PoseTablePhone = nameof(PoseTablePhone);
    public const string PoseTableArmsCrossed = nameof(PoseTableArmsCrossed);
    public const string PoseTableComputer = nameof(PoseTableComputer);
    public const string PoseTableComputerPhone = nameof(PoseTableComputerPhone);
    public const string PoseTableHeadsetHeadshot = nameof(PoseTableHeadsetHeadshot);
    public const string PoseTableHeadset = nameof(PoseTableHeadset);
    public const string PoseTableHeadsetComputer = nameof(PoseTableHeadsetComputer);
    public const string PoseWheelchair = nameof(PoseWheelchair);
    public const string PreviewCharacter = nameof(PreviewCharacter);
    public const string PublishDate = nameof(PublishDate);
    public const string Questions = nameof(Questions);
    public const string Quizzing = nameof(Quizzing);
    public const string RankingDragDrop = nameof(RankingDragDrop);
    public const string RankingDropDown = nameof(RankingDropDown);
    public const string RecentlyUsed = nameof(RecentlyUsed);
    public const string RemoveFromLibrary = nameof(RemoveFromLibrary);
    public const string ReplaceResultSlide = nameof(ReplaceResultSlide);
    public const string Results = nameof(Results);
    /// <summary>
    /// ResultSlide heads nine kinds: graded, survey and blank; four Refreshed forms, the only ones
    /// that include Combined; and two Legacy forms, which exist only for graded and survey. In
    /// these names, Legacy is a suffix while Refreshed follows ResultSlide.
    /// </summary>
    public const string ResultSlide = nameof(ResultSlide);
    public const string ResultSlideGraded = nameof(ResultSlideGraded);
    public const string ResultSlideSurvey = nameof(ResultSlideSurvey);
    public const string ResultSlideBlank = nameof(ResultSlideBlank);
    public const string ResultSlideRefreshedGraded = nameof(ResultSlideRefreshedGraded);
    public const string ResultSlideRefreshedSurvey = nameof(ResultSlideRefreshedSurvey);
    public const string ResultSlideRefreshedCombined = nameof(ResultSlideRefreshedCombined);
    public const string ResultSlideRefreshedBlank = nameof(ResultSlideRefreshedBlank);
    public const string ResultSlideGradedLegacy = nameof(ResultSlideGradedLegacy);
    public const string ResultSlideSurveyLegacy = nameof(ResultSlideSurveyLegacy);
    public const string Retry = nameof(Retry);
    public const string SequenceDragDrop = nameof(SequenceDragDrop);
    public const string SequenceDropDown = nameof(SequenceDropDown);
    public const string ShortAnswer = nameof(ShortAnswer);
    public const string SortBy = nameof(SortBy);
    public const string Source = nameof(Source);
    public const string SyncingTemplateFormat = nameof(SyncingTemplateFormat);
    public const string TheTemplateDownloadDidNot = nameof(TheTemplateDownloadDidNot);
    public const string TrueFalse = nameof(TrueFalse);
    public const string WhichWord = nameof(WhichWord);
    public const string WordBank = nameof(WordBank);
}
