/*
 * Declares the contract for a quiz in the publish layer. An implementation must serialize both
 * through ISerializable and the library's IXSerializable, support cloning and disposal, and act as
 * a player quiz and a player timer. Its members cover the quiz name, submission type, scoring and
 * passing, timing, review and retry filters, and the set of question ids the quiz holds.
 */
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Because IDeserializationCallback is listed, implementations get an OnDeserialization call once
/// the whole object graph has been rebuilt. Any setup that depends on other deserialized objects
/// can be finished there.
/// </summary>
public interface IQuiz : ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, Zaldaren.Player.IPlayerQuiz, Zaldaren.Player.IPlayerTimer
{
    string Name { get; set; }
    QuizSubmissionType QuizSubmissionType { get; set; }
    string TimerPromptSlideId { get; }
    Guid ScorePointsGuid { get; }
    Guid PassPointsGuid { get; }
    Guid ResultSlideGuid { get; set; }
    Guid PassPctGuid { get; }
    Guid PassedGuid { get; }
    Guid ScorePctGuid { get; }
    Guid TotalQuizzesGuid { get; }
    Guid PassedQuizzesGuid { get; }
    Guid FailedQuizzesGuid { get; }
    int PassingScore { get; set; }
    bool MustPass { get; set; }
    bool ShowCorrectIncorrectInReview { get; set; }


    bool Timed { get; set; }
    TimerMode TimerMode { get; set; }
    TimeSpan TimeLimit { get; set; }
    bool HasBranching { get; }
    string TimerStoppedVariable { get; }
    string TimerExpiredVariable { get; }
    string ReviewModeStatusFilter { get; }
    QuizResultsMode ResultsMode { get; set; }
    string RetryModeFirstSlideJumpVariable { get; }

    string TimerName { get; }

    bool ResetIncorrectQuestionsOnly { get; set; }
    bool ReviewIncorrectQuestionsOnly { get; set; }


    bool NameExists(string name);
    void RestoreRemovedVariables();

    /// <summary>
    /// Each entry pairs a slide Guid with its own Include flag, so the caller states for each slide
    /// whether it belongs, instead of passing only the ids to keep.
    /// </summary>
    void SetQuestionIDs(IEnumerable<(Guid SlideGuid, bool Include)> newQuestionIds);

    void UpdateVariable(Triggers.IVariable oldVariable, Triggers.IVariable newVariable);
    void RemoveInvalidChildCombinedResultSlides(SubmitTriggerProvider submitTriggerProvider);
    void UpdatePropertyPaths(IProject project);
    void MakeDirty();

    ISlide GetFirstSlideInQuiz();

    void ClearQuestionIDs();


    void AddHistory(string name);
    void UpgradePartialScoring();
    void RemoveQuiz();
    void AddVariables(Zaldaren.Bridgewater.Player.bwContent bwContent);
    List<Guid> GetQuestionIDs();
    /// <summary>
    /// A call that leaves out deleteTriggers passes true.
    /// </summary>
    void SetQuizSubmissionType(QuizSubmissionType value, SubmitTriggerProvider provider, bool deleteTriggers = true);

    string RetryModeStatusFilter { get; }
    string RetryModeFlashStatusFilter { get; }
    void UpdateGuids(GuidChangedEventArgs args);
    IResultQuestionDataList ResultsDataList { get; }
    void RemoveChildResultSlide(Guid resultSlideGuid);
    void AddQuestionID(Guid id);
    void RemoveQuestionID(Guid id);
    IList<Guid> QuestionIDs { get; }
    bool AllQuestionsAreSurvey();
    void EnsureVariables(IProject project, bool forceRenameQuiz = false);
    /// <summary>
    /// Like EnsureVariables, this takes the project plus a force flag that defaults to false.
    /// </summary>
    void EnsureUniqueName(IProject project, bool forceRename = false);
    bool OnlyScoreViewedQuestions { get; set; }
    bool RoundUpScorePercent { get; set; }
    int DefaultPassingScore { get; }
}
