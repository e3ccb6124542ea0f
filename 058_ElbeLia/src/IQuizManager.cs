/*
 * Defines the project's quiz manager. It exposes question banks, quiz type, result display,
 * question defaults, and the finish action and URL used when there is no result slide. It builds
 * player-side timers, scoring and quizzes from an IPlayerService. It also finds the result slides
 * and their quizzes, and takes part in asset tracking and replacement. It serializes through three
 * interfaces and also implements the publish-side IQuizManager.
 */
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design.Publish;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using Zaldaren.Bridgewater.Player;
using System;
using System.Collections.Generic;

namespace ElbeLia;

public interface IQuizManager : ICollectionItem, System.Runtime.Serialization.ISerializable, ICloneable, IXSerializable, Zaldaren.Design.Publish.IQuizManager
{
    IQuestionBankScenes QuestionBanks         { get; }
    QuizType            QuizType              { get; }
    bool                ShowResult            { get; }
    IQuestionDefaults   QuestionDefaults      { get; }
    /// <summary>
    /// These two members are the only settable ones; everything else is read-only.
    /// </summary>
    ResultFinishAction NoResultSlideFinishAction { get; set; }
    string             NoResultSlideFinishUrl    { get; set; }
    IEnumerable<IQuiz> QuizzesWithEnabledSubmissionTriggers { get; }

    void UpdateGuids(Guid oldguid, Guid newguid);

    IQuestionBankScenes CreateDefaultQuestionBank();

    IList<IPlayerTimer> CreateTimers(IPlayerService playerService);
    List<bwScoring> CreateScoring(IPlayerService playerService);
    void Upgrade();
    ISlide GetQMResultSlide();
    void SyncUpQuizzes();
    void AddQuiz(IQuiz quiz);

    void AddVariables(bwContent bwContent);

    IQuiz GetLMSResultSlideQuiz();

    ISlide GetLMSResultSlide();

    void MakeDirty();

    /// <summary>
    /// Unlike the parameterless property, this takes a SubmitTriggerProvider, so the result depends
    /// on the provider passed in.
    /// </summary>
    IEnumerable<IQuiz> CalculateQuizzesWithEnabledSubmissionTriggers(SubmitTriggerProvider provider);

    void AddAssetReference(IAssetUsageCalculator calculator);

    void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo);

    IList<IPlayerQuiz> CreateQuizzes(IPlayerService playerService);
}
