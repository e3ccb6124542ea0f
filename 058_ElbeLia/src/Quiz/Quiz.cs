/*
 * Defines a quiz inside a story project and turns it into player objects when the project is
 * published. A quiz works in one of two ways. In Questions mode it is built from question slides:
 * those listed in questionIds plus default slides found before its result slide. In the other
 * modes it is built from child result slides, with a weight for each, held in resultsdatalist.
 * Project variables (score, pass and combined counts) are created by the Ensure methods, tracked
 * by GUID, renamed when the quiz name changes and re-pointed at the quiz's player path on publish.
 * Submission behaviour is stored as triggers on the result slide, not as a field. State is saved
 * as XML and through the legacy SerializationInfo path.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Publishing;
using Microsoft.VisualStudio.Threading;
using SlideMap = Zaldaren.Bridgewater.Player.SlideMap;
using System;
using System.Collections.Generic;

namespace ElbeLia.Quiz;

/// <summary>
/// The GUID fields below link the quiz to project variables. Every feature that reads, renames,
/// removes or publishes those variables goes through these fields, so they must stay in step with
/// the project's variable list.
/// </summary>
[Serializable]
public class Quiz : HistoryCollectionItem, IObjectComboBoxItem, IResultSlideIdentifier, IShowCorrectIncorrectResponsesWhenReviewingOptions, IQuiz, IPlayerQuiz, IPlayerTimer
{
    /// <summary>
    /// GetQuizObject registers an action group under this name, and GetTimerObject runs the group
    /// by the same name through a player path, so both must use this constant.
    /// </summary>
    public const string EvaluateQuizActionGroup = "EvaluateQuiz";
    /// <summary>
    /// Makes the XML element for a quiz use LocalName ("quiz") as its name.
    /// </summary>
    protected override XName XName => LocalName;

    #region Fields
    /// <summary>
    /// One minute is the floor for the time limit. The TimeLimit setter, SetObjectData and
    /// ReadXElement all raise smaller values to it.
    /// </summary>
    private static readonly TimeSpan MinTimeLimitTimeSpan = new(0,1,0);
    public const string LocalName = "quiz";
    /// <summary>
    /// Used both as the starting passingscore and as the value of DefaultPassingScore.
    /// </summary>
    private const int defaultPassingScore = 80;
    /// <summary>
    /// Joined with "_" and UniqueKey in TimerPromptSlideId, giving each quiz its own prompt slide
    /// id.
    /// </summary>
    private const string TimerPromptSlideIdBase = "TimerPromptSlide";
    /// <summary>
    /// Holds only the question slides chosen explicitly. Default slides live in defaultids and are
    /// merged in by GetQuestionIDs.
    /// </summary>
    private QuestionIDs questionIds;
    private bool timed;
    private QuizResultsMode resultsmode;
    private IResultQuestionDataList resultsdatalist;
    private bool reviewIncorrectQuestionsOnly;
    private bool resetIncorrectQuestionsOnly;
    private TimerMode timermode = TimerMode.StartOnFirstInteraction;
    /// <summary>
    /// An empty name makes EnsureVariables generate a "QuizN" name.
    /// </summary>
    private string name = string.Empty;
    private int passingscore = defaultPassingScore;
    /// <summary>
    /// Starts at one hour. GetTimerObject turns it into whole milliseconds.
    /// </summary>
    private TimeSpan timeLimitTimeSpan = new(1, 0, 0);
    /// <summary>
    /// Each variable GUID stays Guid.Empty until the matching Ensure method creates a variable and
    /// records that variable's Guid here.
    /// </summary>
    private Guid scorepointsguid = Guid.Empty;
    private Guid scorepctguid = Guid.Empty;
    private Guid passpointsguid = Guid.Empty;
    private Guid passpctguid = Guid.Empty;
    private Guid passedguid = Guid.Empty;
    private Guid totalQuizzesGuid = Guid.Empty;
    private Guid failedQuizzesGuid = Guid.Empty;
    private Guid passedQuizzesGuid = Guid.Empty;
    /// <summary>
    /// Points at the slide whose results interaction belongs to this quiz. ValidateQuestions, the
    /// submit-trigger logic and the timer prompt all look this slide up.
    /// </summary>
    private Guid resultslideguid = Guid.Empty;
    /// <summary>
    /// Starts true. Together with ResultsSlides mode, this flag decides whether EnsureVariables
    /// creates the Passed and count variables or the score variables.
    /// </summary>
    private bool mustpass = true;
    private bool showcorrectincorrectinreview = true;
    #endregion

    #region Fields
    /// <summary>
    /// Rebuilt on each ValidateQuestions(true) call and never written by CreateXElement or
    /// GetObjectData, so it is derived state only.
    /// </summary>
    [SerializationTestIgnore]
    private readonly List<Guid> defaultids = new();
    #endregion

    #region Ctor
    /// <summary>
    /// The result slide must be known before EnsureVariables runs. The quiz usually has no owner
    /// yet at this point, so the name checks fall back to the project's QuizManager (see
    /// NameExists).
    /// </summary>
    public Quiz(Story story, ISlideBase resultSlide)
    {
        resultslideguid = resultSlide.Guid;
        questionIds = new QuestionIDs();
        resultsdatalist = new ResultQuestionDataList();
        EnsureVariables(story);
    }

    #endregion

    #region Copy Ctor
    /// <summary>
    /// Copies every persisted field. The two collections are copied with CloneMember, and the
    /// variable GUIDs are copied as values, so the copy refers to the same project variables.
    /// defaultids and removedvariables start empty.
    /// </summary>
    public Quiz(Quiz other, CopyOptions copyOptions)
        : base(other,copyOptions)
    {
        questionIds = other.questionIds.CloneMember(copyOptions);
        timed = other.timed;
        name = other.name;
        passingscore = other.passingscore;
        timeLimitTimeSpan = other.timeLimitTimeSpan;
        timermode = other.timermode;
        passpointsguid = other.passpointsguid;
        passpctguid = other.passpctguid;
        passedguid = other.passedguid;
        scorepointsguid = other.scorepointsguid;
        scorepctguid = other.scorepctguid;
        totalQuizzesGuid = other.totalQuizzesGuid;
        passedQuizzesGuid = other.passedQuizzesGuid;
        failedQuizzesGuid = other.failedQuizzesGuid;
        resultslideguid = other.resultslideguid;
        resultsmode = other.resultsmode;
        resultsdatalist = other.resultsdatalist.CloneMember(copyOptions);
        showcorrectincorrectinreview = other.showcorrectincorrectinreview;
        reviewIncorrectQuestionsOnly = other.reviewIncorrectQuestionsOnly;
        resetIncorrectQuestionsOnly = other.resetIncorrectQuestionsOnly;
        mustpass = other.mustpass;
        onlyScoreViewedQuestions = other.onlyScoreViewedQuestions;
        roundUpScorePercent = other.roundUpScorePercent;
    }

    #endregion

    #region Serialization Ctor
    /// <summary>
    /// C# runs field initializers before the base constructor. Any values assigned during base
    /// construction therefore replace those defaults instead of being replaced by them.
    /// </summary>
    public Quiz(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Renames only when another quiz already uses the current name, ignoring case, or when forced.
    /// The single | evaluates both operands. The Name setter records history and renames the
    /// tracked variables.
    /// </summary>
    public void EnsureUniqueName(IProject project,bool forceRename = false)
    {
        if (NameExists(name) | forceRename)
        {
            Name = GetUniqueName().Replace(" ", "");
        }
    }
    /// <summary>
    /// Builds the "_player" + UniqueKey property path once for all variables created here. A forced
    /// rename writes the field directly, which skips the setter's history entry and skips renaming
    /// existing variables.
    /// </summary>
    public void EnsureVariables(IProject project,bool forceRenameQuiz = false)
    {
        var path = PlayerUtils.BuildPath("_player",UniqueKey);
        if (name == string.Empty | forceRenameQuiz)
        {
            name = GetUniqueName().Replace(" ", "");
        }
        if (!forceRenameQuiz)
        {
            EnsureVariablesMatchQuizName();
        } 
        // This condition and the one below are exact opposites, so each call ensures exactly one
        // group. ResultsSlides mode with MustPass set gets Passed plus the combined counts. Any
        // other mode, or a quiz that need not be passed, gets the four scoring variables.
        if (resultsmode != QuizResultsMode.ResultsSlides || !mustpass)
        {
            EnsureScoringVariables(project, path);
        }
        if (resultsmode == QuizResultsMode.ResultsSlides && mustpass)
        {
            EnsurePassedVariable(project, path);
            EnsureQuizCountVariables(project, path);
        }
    }

    /// <summary>
    /// Creates a Boolean variable named Name + ".Passed" (for example "Quiz1.Passed"), starting at
    /// "false", only when no variable of that name exists. If one already exists, passedguid is
    /// left as it was. Each new variable gets one use counted.
    /// </summary>
    private void EnsurePassedVariable(IProject project, string path)
    {
        if (!project.Variables.FindByName(Name + ".Passed"))
        {
            var v = new Variable(Name + ".Passed", VariableDataType.Boolean, "false");
            v.PropertyPath = path + ".$Passed";
            passedguid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
    }

    /// <summary>
    /// The same create-if-missing rule applied to three Number variables starting at "0". With name
    /// "Quiz1" they are Quiz1.CombinedTotal, Quiz1.CombinedPassed and Quiz1.CombinedFailed, each
    /// bound to the matching $Combined path segment.
    /// </summary>
    private void EnsureQuizCountVariables(IProject project, string path)
    {
        if (!project.Variables.FindByName(Name + ".CombinedTotal"))
        {
            var v = new Variable(Name + ".CombinedTotal", VariableDataType.Number, "0");
            v.PropertyPath = path + ".$CombinedTotal";
            totalQuizzesGuid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
        if (!project.Variables.FindByName(Name + ".CombinedPassed"))
        {
            var v = new Variable(Name + ".CombinedPassed", VariableDataType.Number, "0");
            v.PropertyPath = path + ".$CombinedPassed";
            passedQuizzesGuid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
        if (!project.Variables.FindByName(Name + ".CombinedFailed"))
        {
            var v = new Variable(Name + ".CombinedFailed", VariableDataType.Number, "0");
            v.PropertyPath = path + ".$CombinedFailed";
            failedQuizzesGuid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
    }

    /// <summary>
    /// The variable names and path segments differ here: ScorePercent binds to $PercentScore,
    /// ScorePoints to $Score and PassPoints to $PassScore. UpdatePropertyPaths must use the same
    /// segments.
    /// </summary>
    private void EnsureScoringVariables(IProject project, string path)
    {
        Variable v;
        if (!project.Variables.FindByName(Name + ".ScorePercent"))
        {
            v = new Variable(Name + ".ScorePercent", VariableDataType.Number, "0");
            v.PropertyPath = path + ".$PercentScore";
            scorepctguid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
        if (!project.Variables.FindByName(Name + ".ScorePoints"))
        {
            v = new Variable(Name + ".ScorePoints", VariableDataType.Number, "0");
            v.PropertyPath = path + ".$Score";
            scorepointsguid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
        if (!project.Variables.FindByName(Name + ".PassPoints"))
        {
            v = new Variable(Name + ".PassPoints", VariableDataType.Number, "0");
            v.PropertyPath = path + ".$PassScore";
            passpointsguid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
        if (!project.Variables.FindByName(Name + ".PassPercent"))
        {
            v = new Variable(Name + ".PassPercent", VariableDataType.Number, "0");
            v.PropertyPath = path + ".$PassPercent";
            passpctguid = v.Guid;
            v.UseCount++;
            project.Variables.Add(v);
        }
    }

    /// <summary>
    /// Re-points every tracked variable it can still find at the path built from the current
    /// UniqueKey, and skips GUIDs with no variable. GetQuizObject calls this before publishing so
    /// the bindings match this quiz's player key.
    /// </summary>
    public void UpdatePropertyPaths(IProject project)
    {
        var variables = project.Variables;
        var path = PlayerUtils.BuildPath("_player",UniqueKey);
        var idv = variables.Find(scorepctguid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$PercentScore";  
        }
        idv = variables.Find(scorepointsguid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$Score";  
        }
        idv = variables.Find(passpointsguid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$PassScore";  
        }
        idv = variables.Find(passpctguid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$PassPercent";  
        }
        idv = variables.Find(passedguid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$Passed";  
        }
        idv = variables.Find(totalQuizzesGuid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$CombinedTotal";  
        }
        idv = variables.Find(passedQuizzesGuid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$CombinedPassed";  
        }
        idv = variables.Find(failedQuizzesGuid);
        if (idv != null)
        {
            idv.PropertyPath = path + ".$CombinedFailed";  
        }
    }
  
    /// <summary>
    /// Checks only each quiz's explicit list. Reading QuestionIDs also prunes invalid entries from
    /// every quiz it visits.
    /// </summary>
    private static bool IsSlideInAnyQuiz(ISlide slide, Story story)
    {
        return story.QuizManager.GetQuizzes().Any(quiz => quiz.QuestionIDs.Any(guid => guid.Equals(slide.Guid)));
    }

    /// <summary>
    /// Returns the first free "QuizN" name counting up from 1. For example, if Quiz1 and quiz2
    /// exist, it returns "Quiz3", because NameExists ignores case.
    /// </summary>
    private string GetUniqueName()
    {
        var i = 1;
        while (true)
        {
            var name = "Quiz" + i;
            if (!NameExists(name))
                return name;
            i++;
        }
    }

    /// <summary>
    /// With addDefaults set, it first rebuilds defaultids from the result slide's scene. It then
    /// always drops explicit ids whose slide is missing, or which point to a non-bank slide that
    /// has no interaction or has a results interaction.
    /// </summary>
    private void ValidateQuestions(bool addDefaults)
    {
        if (addDefaults)
        {
            defaultids.Clear();
            var resultSlide = ProjectFile.Current.GetSlide(ResultSlideGuid);
            if (resultSlide != null)
            {
                IResultsInteraction currentResults = null;
                var slides = resultSlide.Scene.Slides.AsReadOnly();
                // Walks the scene backwards so a question is seen after the results slide that
                // follows it. Scene [Q1, Rother, Q2, Q3, Rthis] gives Q3 and Q2: Rthis turns
                // collection on, and Rother turns it off before Q1.
                for (var i = slides.Count - 1; i > -1; i--)
                {
                    var slide = slides[i] as IStorylineSlideBase;
                    var interaction = slide.GetInteraction();
                    var bank = slide as IQuestionBankSlide;
                    if (interaction == null && bank == null)
                        continue;

                    if (interaction is IResultsInteraction results)
                    {
                        // Another quiz's results slide sets currentResults to null. Questions
                        // before it therefore belong to that quiz, not this one.
                        currentResults = ReferenceEquals(slide, resultSlide) ? results : null;
                    }
                    else if (currentResults != null && !IsSlideInAnyQuiz(slide, slide.Project as Story))
                    {
                        // A slide's interaction wins over its bank role. The exclusion list of
                        // whichever one applies is checked against this quiz's Guid.
                        if (interaction != null)
                        {
                            if (!interaction.ExcludeFromQuizId(Guid))
                                defaultids.Add(slide.Guid);
                        }
                        else if (!bank.ExcludeFromQuizId(Guid))
                        {
                            defaultids.Add(slide.Guid);
                        }
                    }
                }
            }
        }

        // Invalid ids are gathered first and removed afterwards, so questionIds is not changed
        // while it is being enumerated.
        var invalidIds = new List<Guid>();
        foreach (var id in questionIds)
        {
            var slide = ProjectFile.Current.GetSlide(id) as IStorylineSlideBase;
            if (slide == null)
            {
                invalidIds.Add(id);
            }
            else if (slide is not IQuestionBankSlide)
            {
                var interaction = slide.GetInteraction();
                if (interaction == null || interaction is IResultsInteraction)
                    invalidIds.Add(id);
            }
        }
        foreach (var id in invalidIds)
        {
            questionIds.Remove(id);
        }
    }
    #endregion

    #region Properties
    public int DefaultPassingScore => defaultPassingScore;

    /// <summary>
    /// These three variable names and TimerName all derive from UniqueKey, so each quiz gets its
    /// own names in the published content.
    /// </summary>
    public string TimerExpiredVariable => UniqueKey + "_TimerExpired";

    public string TimerStoppedVariable => UniqueKey + "_TimerStopped";
    public string RetryModeFirstSlideJumpVariable => UniqueKey + "_RetryModeFirstSlideJump";

    /// <summary>
    /// Returns a pruned snapshot of the explicit ids only, without defaults. Changing the returned
    /// list does not change the quiz.
    /// </summary>
    public IList<Guid> QuestionIDs
    {
        get
        {
            ValidateQuestions(false);
            return questionIds.ToList();
        }
    }
    /// <summary>
    /// Merges explicit and default slides and sorts them with ProjectOrderSlideGuidComparer. Each
    /// call rescans the result slide's scene to rebuild defaults.
    /// </summary>
    public List<Guid> GetQuestionIDs()
    {
        var list = new List<Guid>();
        ValidateQuestions(true);
        list.AddRange(questionIds);
        list.AddRange(defaultids);
        list.Sort(new ProjectOrderSlideGuidComparer(list.Count));
        return list;
    }

    /// <summary>
    /// Ignores duplicates, so an id appears at most once in the explicit list.
    /// </summary>
    public void AddQuestionID(Guid id)
    {
        if (!questionIds.Contains(id))
            questionIds.Add(id);
    }
    public void RemoveQuestionID(Guid id)
    {
        questionIds.Remove(id);
    }

    public void ClearQuestionIDs()
    {
        questionIds.Clear();
    }

    /// <summary>
    /// Compares against a snapshot that includes default slides. Including a slide adds it
    /// explicitly and removes this quiz from the slide's exclusion list. Excluding a slide adds
    /// that exclusion, which is what drops a default slide on the next ValidateQuestions(true).
    /// MakeDirty is called once, and only if something changed.
    /// </summary>
    public void SetQuestionIDs(IEnumerable<(Guid SlideGuid, bool Include)> newQuestionIds)
    {
        var existingIds = new HashSet<Guid>(GetQuestionIDs());
        var dirty = false;

        foreach (var (slideGuid, include) in newQuestionIds)
        {
            var slide = ProjectFile.Current.GetSlide(slideGuid) as IStorylineSlideBase;
            // The slide itself is used when it is an IQuizzableItem; otherwise its interaction is
            // used. A missing slide yields null, and the exclusion update is then skipped.
            var interaction = slide as IQuizzableItem ?? slide?.GetInteraction();

            if (include)
            {
                if (!existingIds.Contains(slideGuid))
                {
                    dirty = true;
                    AddQuestionID(slideGuid);
                    interaction?.RemoveExcludeFromQuizID(Guid);
                }
            }
            else
            {
                if (existingIds.Contains(slideGuid))
                {
                    dirty = true;
                    RemoveQuestionID(slideGuid);
                    interaction?.AddExcludeFromQuizID(Guid);
                }
            }
        }

        if (dirty)
        {
            MakeDirty();
        }
    }
    /// <summary>
    /// Starts the search with an empty set of visited quiz Guids.
    /// </summary>
    public ISlide GetFirstSlideInQuiz()
    {
        return GetFirstSlideInQuiz(new HashSet<Guid>());
    }

    /// <summary>
    /// The visited set stops the search from looping when combined result slides refer back to each
    /// other. A quiz already seen returns null.
    /// </summary>
    private ISlide GetFirstSlideInQuiz(System.Collections.Generic.ISet<Guid> visitedQuizIds)
    {
        if (!visitedQuizIds.Add(Guid))
            return null;

        ISlide first = null;

        // Questions mode picks the earliest non-empty question slide: the lowest scene position
        // first, then the lowest slide Index within that scene.
        if (ResultsMode == QuizResultsMode.Questions)
        {
            var orderedScenes = new List<IScene>();
            // The primary scene is placed first, and the other scenes follow in project order
            // without repeats, so a slide in the primary scene always wins.
            orderedScenes.Add(StoryFile.CurrentProject.Primary);
            foreach (var sc in StoryFile.CurrentProject.Scenes)
            {
                if (!orderedScenes.Contains(sc))
                    orderedScenes.Add(sc);
            }

            var ids = GetQuestionIDs();
            foreach (var id in ids)
            {
                var slide = StoryFile.CurrentProject.GetSlide(id);
                if (slide != null)
                {
                    // Skip empty question banks (bank with no questions configured)
                    var bank = slide as IQuestionBankSlide;
                    if (bank != null)
                    {
                        var questions = bank.GetQuestions();
                        if (questions == null || questions.Count == 0)
                            continue;
                    }

                    // Use scene ordering for comparison
                    if (first == null)
                    {
                        first = slide;
                    }
                    else
                    {
                        // Example: a candidate in scene position 0 replaces a current best in
                        // position 2. Within the same scene, slide Index 3 replaces Index 5.
                        var firstSceneIndex = orderedScenes.IndexOf(first.Scene);
                        var candidateSceneIndex = orderedScenes.IndexOf(slide.Scene);
                        if (candidateSceneIndex < firstSceneIndex)
                        {
                            first = slide;
                        }
                        else if (firstSceneIndex == candidateSceneIndex && slide.Index < first.Index)
                        {
                            first = slide;
                        }
                    }
                }
            }
        }
        else
        {
            // Other modes pick the child result slide with the lowest scene Index, then the lowest
            // slide Index. Here the primary scene gets no priority.
            IStorylineSlideBase targetMinSlide = null;
            foreach (var data in ResultsDataList)
            {
                var candidateSlide = StoryFile.CurrentProject.GetSlide(data.ID) as IStorylineSlideBase;
                if (candidateSlide == null)
                    continue;

                if (targetMinSlide == null)
                {
                    targetMinSlide = candidateSlide;
                }
                else
                {
                    var candidateScene = candidateSlide.Scene;
                    var targetScene = targetMinSlide.Scene;

                    if (candidateScene.Index < targetScene.Index)
                    {
                        targetMinSlide = candidateSlide;
                    }
                    else if (candidateScene.Index == targetScene.Index &&
                             candidateSlide.Index < targetMinSlide.Index)
                    {
                        targetMinSlide = candidateSlide;
                    }
                }
            }

            // If the first slide is a combined Results slide, drill into it
            var firstResultsInteraction = targetMinSlide?.GetInteraction() as IResultsInteraction;
            // Only the earliest child is followed. If that slide has no results interaction, first
            // stays null.
            if (firstResultsInteraction != null)
            {
                var quiz = firstResultsInteraction.GetQuiz();
                // If it's a Quiz instance, recurse with cycle detection
                if (quiz is Quiz quizInstance)
                {
                    // The same visited set is passed along, so a cycle through Quiz instances ends
                    // with null. Other IQuiz types start their own search.
                    first = quizInstance.GetFirstSlideInQuiz(visitedQuizIds);
                }
                else if (quiz != null)
                {
                    first = quiz.GetFirstSlideInQuiz();
                }
            }
        }
        return first;
    }

    public bool Timed
    {
        get => timed;
        set
        {
            if (timed == value)
                return;
            timed = value;
            MakeDirty();
        }
    }
    public string TimerName => UniqueKey + "_timer";

    /// <summary>
    /// The current type is read back from the result slide's triggers, and the call does nothing if
    /// it already matches. Custom re-enables the existing submit triggers and stops there. For any
    /// other value, old submit triggers are removed or disabled; then a new OnStart trigger is
    /// added only if the new type is tracked.
    /// </summary>
    public void SetQuizSubmissionType(QuizSubmissionType value, SubmitTriggerProvider provider, bool deleteTriggers = true)
    {
        var existingType = provider.ComputeSubmissionType(this);

        if (existingType == value)
        {
            return;
        }
    
        // The quiz is marked dirty before the result slide lookup, so it is dirty even when the
        // slide is missing and the call returns early.
        MakeDirty();

        if (value == QuizSubmissionType.Custom)
        {
            foreach (var trigger in provider.GetSubmitTriggers(ResultSlideGuid))
            {
                trigger.Data.Enabled = true;
                ProjectProvider.Current.NotifyTriggerChanged(trigger);
            }
      
            return;
        }

        var resultsSlide = ProjectProvider.Current.GetSlide(ResultSlideGuid);

        if (resultsSlide == null)
        {
            return;
        }

        // Old Results Triggers deleted or disabled:
        foreach (var resultsSlideSubmitTrigger in provider.GetSubmitTriggers(ResultSlideGuid))
        {
            // A trigger is removed only when deleteTriggers is set and the slide actually holds
            // it. In every other case the trigger is kept and disabled.
            if (deleteTriggers && resultsSlide.Triggers.Contains(resultsSlideSubmitTrigger))
            {
                resultsSlide.Triggers.Remove(resultsSlideSubmitTrigger);
                ProjectProvider.Current.NotifyTriggerRemoved(resultsSlideSubmitTrigger);
            }
            else
            {
                resultsSlideSubmitTrigger.Data.Enabled = false;
                ProjectProvider.Current.NotifyTriggerChanged(resultsSlideSubmitTrigger);
            }
        }

        if (!value.IsTracked())
        {
            // When leaving Combined, this result slide is removed from the child list of every
            // quiz whose slide lists it as a combined result slide.
            if (existingType == QuizSubmissionType.Combined)
            {
                var combinedResultSlides = ProjectProvider.Current
                    .GetAllScenes()
                    .SelectMany(scene => scene.GetSlides())
                    .Where(projectSlide => projectSlide.GetCombinedResultSlideGuids().Contains(ResultSlideGuid));

                foreach (var projectResultsSlide in combinedResultSlides.Select(combinedResultSlide => StoryFile.CurrentProject.GetQuiz(combinedResultSlide.Guid)))
                {
                    projectResultsSlide.RemoveChildResultSlide(ResultSlideGuid);
                }
            }
            return;
        }

        // New submit trigger
        var submitTrigger = TriggerBaseCreator.Create(string.Empty, TriggerType.User, triggerData =>
        {
            triggerData.OnStringEvent = "OnStart";
            triggerData.Action = Zaldaren.Design.Triggers.Action.SubmitQuizSL;
            // The trigger's action data carries this quiz's result slide Guid, which tells the
            // submit action which quiz to submit.
            triggerData.CustomActionData = CustomActionDataCreator.Create(data => { data.Guid = ResultSlideGuid; });
        });

        // PreCheck submits only when ScorePoints is at least PassPoints. The condition compares
        // the two variables by GUID, so it needs both scoring variables to exist.
        if (value == QuizSubmissionType.PreCheck)
        {
            submitTrigger.Conditions.AddCondition(item =>
            {
                item._Operator = Operators.GreaterThanOrEqualTo;
                item.VariableGuid = ScorePointsGuid;
                item.Variable2Guid = PassPointsGuid;
                // next line ensures the condition is treated as a special condition ("Quiz Score Points >= Quiz Pass Points")
                item.TriggerConditionDataType = TriggerConditionDataType.VariableVariable;
            });
        }
        resultsSlide.Triggers.Add(submitTrigger);
        ProjectProvider.Current.NotifyTriggerAdded(submitTrigger);
    }
    /// <summary>
    /// Each get or set creates a new SubmitTriggerProvider and disposes it afterwards. The setter
    /// always deletes old triggers instead of disabling them.
    /// </summary>
    public QuizSubmissionType QuizSubmissionType
    {
        get
        {
            using var provider = new SubmitTriggerProvider();
            return provider.ComputeSubmissionType(this);
        }
        set
        {
            using var provider = new SubmitTriggerProvider();
            SetQuizSubmissionType(value, provider);
        }
    }
    public TimerMode TimerMode
    {
        get => timermode;
        set
        {
            if (timermode == value)
                return;
            timermode = value;
            MakeDirty();
        }
    }
    /// <summary>
    /// Compares case-insensitively and skips this instance by reference. The owning collection is
    /// used when there is one, otherwise the project's QuizManager. For example, "quiz1" clashes
    /// with another quiz named "Quiz1".
    /// </summary>
    public bool NameExists(string name)
    {
        var quizzes = (IEnumerable<IQuiz>)Quizzes ?? StoryFile.CurrentProject.QuizManager.GetQuizzes();
        if (quizzes == null)
            return false;
        return quizzes.Any(q => !ReferenceEquals(q, this) && q.Name.ToLower() == name.ToLower());
    }
    /// <summary>
    /// Null when the owner is not an IQuizzes, for example before the quiz is added to a
    /// collection.
    /// </summary>
    public IQuizzes Quizzes => this.owner as IQuizzes;
    public string Name
    {
        get => name;
        // Records history before the change and then renames the tracked variables. Uniqueness is
        // not checked here; EnsureUniqueName does that.
        set
        {
            if (name == value)
            {
                return;
            }
            AddHistory(CaptureResources.Resources.QuizName);
            name = value;
            EnsureVariablesMatchQuizName();
        }
    }

    /// <summary>
    /// For each tracked GUID, the variable is renamed to Name plus its fixed suffix, with undo
    /// registered. Renaming Quiz1 to Final turns Quiz1.ScorePercent into Final.ScorePercent.
    /// Variables that Find does not locate are skipped.
    /// </summary>
    private void EnsureVariablesMatchQuizName()
    {
        // Renames a feature-managed variable to Name + feature-suffix if the current name doesn't
        // already follow the convention and the variable exists.
        void RenameVariable(Guid varGuid, string varName)
        {
            var v = ProjectProvider.Current.Variables.Find(varGuid);
            var defValue = Name + varName;

            if (v is not null && v.Name != defValue)
            {
                (v as Zaldaren.Undo.UndoableObject)?.RegisterUndo("variable renamed");
                v.Name = defValue;
            }
        }


        RenameVariable(ScorePctGuid, ".ScorePercent");
        RenameVariable(ScorePointsGuid, ".ScorePoints");
        RenameVariable(PassPointsGuid, ".PassPoints");
        RenameVariable(PassPctGuid, ".PassPercent");
        RenameVariable(PassedGuid, ".Passed");
        RenameVariable(TotalQuizzesGuid, ".CombinedTotal");
        RenameVariable(FailedQuizzesGuid, ".CombinedFailed");
        RenameVariable(PassedQuizzesGuid, ".CombinedPassed");
    }

    public override string ToString()
    {
        return Name;
    }

    /// <summary>
    /// Also marks the owning collection dirty. Quizzes is used without a null check, so any setter
    /// that calls this needs the quiz to be owned.
    /// </summary>
    public override void MakeDirty()
    {
        base.MakeDirty();
        Quizzes.MakeDirty();
    }

    /// <summary>
    /// No range check is made. The value is passed unchanged into the bwQuiz created by
    /// GetQuizObject.
    /// </summary>
    public int PassingScore
    {
        get => passingscore;
        set
        {
            if (passingscore == value)
                return;
            passingscore = value;
            MakeDirty();
        }
    }
    /// <summary>
    /// Values under one minute are raised to it, so setting 30 seconds stores 00:01:00.
    /// </summary>
    public TimeSpan TimeLimit
    {
        get => timeLimitTimeSpan;
        set
        {
            if (timeLimitTimeSpan == value)
                return;
            timeLimitTimeSpan = value >= MinTimeLimitTimeSpan ? value : MinTimeLimitTimeSpan;
            MakeDirty();
        }
    }
    public Guid ScorePointsGuid => scorepointsguid;

    public Guid ScorePctGuid => scorepctguid;

    public Guid PassPointsGuid => passpointsguid;

    public Guid PassPctGuid => passpctguid;

    public Guid PassedGuid => passedguid;

    public Guid TotalQuizzesGuid => totalQuizzesGuid;
    public Guid FailedQuizzesGuid => failedQuizzesGuid;
    public Guid PassedQuizzesGuid => passedQuizzesGuid;

    /// <summary>
    /// Unlike the other setters, this one does not call MakeDirty.
    /// </summary>
    public Guid ResultSlideGuid
    {
        get => resultslideguid;
        set => resultslideguid = value;
    }

    /// <summary>
    /// Only a change of Guid matters, because the quiz tracks its variables by Guid, not by name.
    /// </summary>
    public void UpdateVariable(IVariable oldVariable, IVariable newVariable)
    {
        if (oldVariable.Guid != newVariable.Guid)
            UpdateGuids(new GuidChangedEventArgs(oldVariable.Guid, newVariable.Guid));
    }
    /// <summary>
    /// Empty is skipped because every variable not yet created also holds Empty and would match.
    /// Only the first matching field is updated.
    /// </summary>
    public void UpdateGuids(GuidChangedEventArgs e)
    {
        // If the old GUID is empty, there is nothing to update/fix.
        if (e.OldGuid == Guid.Empty)
            return;
        if (e.OldGuid == scorepctguid)
            scorepctguid = e.NewGuid;
        else if (e.OldGuid == scorepointsguid)
            scorepointsguid = e.NewGuid;
        else if (e.OldGuid == passpctguid)
            passpctguid = e.NewGuid;
        else if (e.OldGuid == passpointsguid)
            passpointsguid = e.NewGuid;
        else if (e.OldGuid == passedguid)
            passedguid = e.NewGuid;
        else if (e.OldGuid == totalQuizzesGuid)
            totalQuizzesGuid = e.NewGuid;
        else if (e.OldGuid == passedQuizzesGuid)
            passedQuizzesGuid = e.NewGuid;
        else if (e.OldGuid == failedQuizzesGuid)
            failedQuizzesGuid = e.NewGuid;
    }

    /// <summary>
    /// Switching to Questions clears the child result list. Switching to any other mode clears the
    /// explicit questions and brings the variables in line with mustpass. The scoring variables are
    /// not recreated here; EnsureVariables does that.
    /// </summary>
    public QuizResultsMode ResultsMode
    {
        get => resultsmode;
        set
        {
            if (resultsmode == value)
                return;
            resultsmode = value;
            if (resultsmode == QuizResultsMode.Questions)
            {
                resultsdatalist.Clear();
            }
            else
            {
                questionIds.Clear();
                UpdateMustPassVar(mustpass);
            }
            MakeDirty();
        }
    }

    /// <summary>
    /// Runs UpdateMustPassVar in every mode, including Questions.
    /// </summary>
    public bool MustPass
    {
        get { return mustpass; }
        set
        {
            if (mustpass == value)
                return;
            mustpass = value;
            UpdateMustPassVar(mustpass);
            MakeDirty();
        }
    }
    /// <summary>
    /// Creating ensures Passed and the three count variables, then removes the four scoring
    /// variables through RemoveVariable, which records them for RestoreRemovedVariables. Clearing
    /// deletes Passed and the counts through DeleteVariable, which records nothing.
    /// </summary>
    private void UpdateMustPassVar(bool create)
    {
        var project = StoryFile.CurrentProject;
        var v = project.Variables.Find(passedguid);
        if (create)
        {
            var path = PlayerUtils.BuildPath("_player",UniqueKey);
            if (v == null)
            {
                 EnsurePassedVariable(project, path);
            }
            EnsureQuizCountVariables(project, path);
            RemoveVariable(scorepctguid);
            RemoveVariable(scorepointsguid);
            RemoveVariable(passpctguid);
            RemoveVariable(passpointsguid);
        }
        else
        {
            DeleteVariable(project, v);
            DeleteVariable(project, totalQuizzesGuid);
            DeleteVariable(project, passedQuizzesGuid);
            DeleteVariable(project, failedQuizzesGuid);
        }
    }

    /// <summary>
    /// Looks the variable up by Guid and hands it to the overload below, which ignores null.
    /// </summary>
    private static void DeleteVariable(Story project, Guid variableGuid)
    {
        var v = project.Variables.Find(variableGuid);
        DeleteVariable(project, v);
    }

    private static void DeleteVariable(Story project, IVariable variable)
    {
        if (variable != null)
        {
            project.Variables.Remove(variable);
        }
    }

    /// <summary>
    /// Returns the live list, so callers that edit it change this quiz.
    /// </summary>
    public IResultQuestionDataList ResultsDataList => resultsdatalist;

    /// <summary>
    /// False when the current project provider does not implement ITriggerBranching.
    /// </summary>
    public bool HasBranching
    {
        get
        {
            var bp = ProjectProvider.Current as ITriggerBranching;
            return bp != null && bp.HasBranching(TriggerBranchingType.Internal);
        }
    }
    #endregion

    #region IQuiz Members
    public bool ShowCorrectIncorrectInReview
    {
        get => showcorrectincorrectinreview;
        set => showcorrectincorrectinreview = value;
    }

    public bool ReviewIncorrectQuestionsOnly
    {
        get => reviewIncorrectQuestionsOnly;
        set => reviewIncorrectQuestionsOnly = value;
    }

    public bool ResetIncorrectQuestionsOnly
    {
        get => resetIncorrectQuestionsOnly;
        set => resetIncorrectQuestionsOnly = value;
    }

    /// <summary>
    /// When set, GetQuizObject switches the bwQuiz to viewed-only submission with partial maximum
    /// score, and CreateXElement adds a feature reference.
    /// </summary>
    private bool onlyScoreViewedQuestions;

    public bool OnlyScoreViewedQuestions
    {
        get => onlyScoreViewedQuestions;
        set
        {
            if (onlyScoreViewedQuestions == value) return;
            onlyScoreViewedQuestions = value;
            MakeDirty();
        }
    }

    private bool roundUpScorePercent;

    public bool RoundUpScorePercent
    {
        get => roundUpScorePercent;
        set
        {
            if (roundUpScorePercent == value) return;
            roundUpScorePercent = value;
            MakeDirty();
        }
    }

    /// <summary>
    /// Review uses "incorrect" and retry uses "incomplete", each only when its flag is set;
    /// otherwise the filter is empty.
    /// </summary>
    public string ReviewModeStatusFilter =>
        ReviewIncorrectQuestionsOnly ? "incorrect" : string.Empty;

    public string RetryModeStatusFilter =>
        ResetIncorrectQuestionsOnly ? "incomplete" : string.Empty;

    /// <summary>
    /// The same text as RetryModeStatusFilter plus a trailing comma.
    /// </summary>
    public string RetryModeFlashStatusFilter =>
        ResetIncorrectQuestionsOnly ? "incomplete," : string.Empty;

    /// <summary>
    /// Both the passed and failed variants read the one shared flag. Setting either one throws.
    /// </summary>
    public virtual bool ShowCorrectIncorrectInReviewPassed
    {
        get => ShowCorrectIncorrectInReview;
        set => throw new NotSupportedException();
    }

    public virtual bool ShowCorrectIncorrectInReviewFailed
    {
        get => ShowCorrectIncorrectInReview;
        set => throw new NotSupportedException();
    }

    /// <summary>
    /// Removes every entry for that slide, so duplicate entries go too.
    /// </summary>
    public void RemoveChildResultSlide(Guid resultSlideGuid)
    {
        ResultsDataList.RemoveAll(resultQuestionData => resultQuestionData.ID == resultSlideGuid);
    }

    /// <summary>
    /// Undo registration is off while it runs. An entry is removed only when its quiz is found and
    /// that quiz's submission type is not Combined; entries with no quiz are kept.
    /// </summary>
    public void RemoveInvalidChildCombinedResultSlides(SubmitTriggerProvider submitTriggerProvider)
    {
        using (UndoManager.DisableUndoRegistration())
        {
            resultsdatalist.RemoveAll(rqd =>
            {
                var quiz = StoryFile.CurrentProject.GetQuiz(rqd.ID);
                return quiz is not null && submitTriggerProvider.ComputeSubmissionType(quiz) != QuizSubmissionType.Combined;
            });
        }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// ResultsSlides mode checks each child quiz in turn, skipping children with no quiz, and is
    /// true when there are none. Other modes check each question slide, or each pooled question of
    /// a bank, and stop at the first non-survey one.
    /// </summary>
    public bool AllQuestionsAreSurvey()
    {
        var isSurvey = true;

        if (ResultsMode == QuizResultsMode.ResultsSlides)
        {
            foreach (var data in ResultsDataList)
            {
                var quiz = (StoryFile.CurrentProject.GetSlide(data.ID) as IStorylineSlideBase)?.GetInteraction() as IResultsInteraction;
                var session = quiz?.GetQuiz();
                if (session is null)
                {
                    continue;
                }
                isSurvey &= session.AllQuestionsAreSurvey();
                if (!isSurvey)
                {
                    return false;
                }
            }
            // No children, or all children are surveys
            return isSurvey;
        }

        // AllInteractions mode
        foreach (var id in GetQuestionIDs())
        {
            var slide = StoryFile.CurrentProject.GetSlide(id) as IStorylineSlideBase;
            if (slide is null)
            {
                continue;
            }
            var interaction = slide.GetInteraction();
            if (interaction is not null)
            {
                isSurvey &= interaction.IsSurvey;
            }
            else if (slide is IQuestionBankSlide bank)
            {
                // A bank with no questions contributes nothing
                var bankQuestions = bank.GetQuestions();
                if (bankQuestions is null || bankQuestions.Count == 0)
                    continue;
                // Bank questions are looked up in the bank's scene from QuizManager.QuestionBanks.
                // Questions whose slide or interaction cannot be found there are skipped.
                var bankScene = StoryFile.CurrentProject.QuizManager.QuestionBanks.GetScene(bank.QuestionBankID);
                foreach (var q in bankQuestions)
                {
                    if (bankScene?.GetSlide(q.SlideGuid) is not IStorylineSlideBase pool) continue;
                    var pi = pool.GetInteraction();
                    if (pi is not null)
                    {
                        isSurvey &= pi.IsSurvey;
                        if (!isSurvey) return false;
                    }
                }
            }
            if (!isSurvey)
            {
                return false;
            }
        }

        // Reached only when every checked interaction is a survey, including the case where there
        // were no questions at all.
        return true;
    }

    /// <summary>
    /// Builds a new list on each access from GetQuestionIDs, dropping slides that are missing and
    /// banks that are empty.
    /// </summary>
    private IEnumerable<IStorylineSlideBase> QuestionSlides
    {
        get
        {
            var list = new List<IStorylineSlideBase>();
            var ids = GetQuestionIDs();
            foreach (var guid in ids)
            {
                var slide = StoryFile.CurrentProject.GetSlide(guid) as IStorylineSlideBase;
                if (slide is not null)
                {
                    // A bank with no questions contributes nothing
                    var bank = slide as IQuestionBankSlide;
                    if (bank is not null)
                    {
                        var bankQuestions = bank.GetQuestions();
                        if (bankQuestions is null || bankQuestions.Count == 0)
                            continue;
                    }
                    list.Add(slide);
                }
            }
            return list;
        }
    }
    #endregion

    /// <summary>
    /// Upgrades the quiz to use the new partial scoring logic.
    /// Only enables OnlyScoreViewedQuestions if the quiz has branching and isn't using ResetIncorrectQuestionsOnly.
    /// </summary>
    public void UpgradePartialScoring()
    {
        // Setting through the property also marks the quiz dirty.
        if (HasBranching && !resetIncorrectQuestionsOnly)
        {
            OnlyScoreViewedQuestions = true;
        }
    }
    /// <summary>
    /// Re-points the variable paths first so they match UniqueKey. The LMS text follows the
    /// language output: separate folders use the publish language's reporting name, combined output
    /// uses the primary language's, and anything else uses the plain reporting name.
    /// </summary>
    public bwQuiz GetQuizObject(IPlayerService playerService)
    {
        var file = StoryFile.CurrentFile;
        if (file != null)
        {
            UpdatePropertyPaths(file.Project);
        }

        var quizref = new bwQuiz(UniqueKey, PassingScore)
        {
            IsSurvey = AllQuestionsAreSurvey(),
            LMSText = playerService.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders
                ? ProjectProvider.Current.ReportingNameForLanguage(playerService.PublishSettings.Language)
                : playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder
                ? ProjectProvider.Current.ReportingNameForLanguage(file.Project.Languages.PrimaryLanguage)
                : ProjectProvider.Current.ReportingName
        };
        if (OnlyScoreViewedQuestions)
        {
            quizref.SubmitUnansweredType = eSubmitUnansweredType.viewed;
            quizref.MaxScoreType = eMaxScoreType.partial;
        }
        quizref.ReviewType = reviewIncorrectQuestionsOnly ? eReviewType.incorrectonly : eReviewType.all;
        quizref.ResetType = resetIncorrectQuestionsOnly ? eReviewType.incorrectonly : eReviewType.all;
        quizref.RoundUpScorePercent = RoundUpScorePercent;

        // Builds the EvaluateQuiz group that the timer-complete event runs by path.
        var actiongroup = new bwActionGroup(EvaluateQuizActionGroup);
        var complete = new bwActEvalUnanswered("_this", eValueType.str);
        actiongroup.AddAction(complete);
        quizref.AddActionGroup(actiongroup);

        // ResultsSlides mode adds one weighted reference per child quiz that can be resolved, and
        // each one takes this quiz's MustPass. Other modes add a slide reference only for slides
        // the player service uses.
        if (ResultsMode == QuizResultsMode.ResultsSlides)
        {
            foreach (var data in ResultsDataList)
            {
                var childs = StoryFile.CurrentProject.GetSlide(data.ID) as IStorylineSlideBase;
                if (childs is null)
                    continue;
                var childi = childs.GetInteraction() as IResultsInteraction;
                if (childi is null)
                    continue;
                var childquiz = childi.GetQuiz();
                if (childquiz is null)
                    continue;
                var qRef = quizref.AddQuizRef(childquiz.UniqueKey, data.Weight);
                qRef.MustPass = MustPass;
            }
        }
        else
        {
            foreach (var questionSlides in QuestionSlides)
            {
                if(playerService.UsesSlide(questionSlides.Guid))
                    quizref.AddSlideRef(questionSlides.GetAbsoluteKey(StoryFile.CurrentProject));
            }
        }

        // The retry jump variable is declared only when retry resets incorrect questions only. It
        // starts false.
        if (ResetIncorrectQuestionsOnly)
        {
            playerService.Content.AddVariable(RetryModeFirstSlideJumpVariable, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
        }
        return quizref;
    }
    public string TimerPromptSlideId => TimerPromptSlideIdBase + "_" + UniqueKey;
    /// <summary>
    /// Returns null unless Timed. A one-hour limit gives a 3,600,000 ms timer. On completion the
    /// quiz is evaluated first, then the prompt or navigation runs, then TimerExpired is set to
    /// true.
    /// </summary>
    public bwTimer GetTimerObject(IPlayerService playerService)
    {
        if(Timed)
        {
            var timerObject = new bwTimer(TimerName, (int)TimeLimit.TotalMilliseconds);
            var timerCompleteEvent = new bwEvtTimerComplete();
            timerCompleteEvent.AddAction(new bwActExeActionGroup(PlayerUtils.BuildPath("_player", UniqueKey, EvaluateQuizActionGroup)));

            var resultSlidePromptAdded = false;
            // With the unified player and an existing result slide, a timer prompt is shown, and
            // closing it goes to the result slide. The closed event is added to the content's
            // events, not to the timer.
            if (playerService.PlayerFrameData.PlayerType == "unified")
            {
                var resultSlide = ProjectFile.Current.GetSlide(ResultSlideGuid);
                if (resultSlide != null)
                {
                    var message = new bwPrompt(bwPromptType.TimerPrompt);
                    timerCompleteEvent.AddAction(message);

                    var messageClosedEvent = new bwEvtCustomObject(message.ClosedEventName);
                    messageClosedEvent.AddAction(new bwActGotoAndPlay(PlayerUtils.BuildPath("_player", resultSlide.Scene.UniqueKey, resultSlide.UniqueKey), eValueType.str, "_current"));
                    playerService.Content.Events.Add(messageClosedEvent);
                    resultSlidePromptAdded = true;
                }
            }
            // Otherwise the quiz's own timer prompt slide in the message scene is opened in
            // "MessageWnd".
            if (!resultSlidePromptAdded)
            {
                timerCompleteEvent.AddAction(new bwActGotoAndPlay(PlayerUtils.BuildPath("_player", StoryFile.CurrentProject.MessageSceneName, TimerPromptSlideId), SlideMap.eSlideMapLinkType.slide, "MessageWnd"));
            }

            timerCompleteEvent.AddAction(new bwActAdjustVar(PlayerUtils.BuildPath("_player", TimerExpiredVariable), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(true)));

            timerObject.AddTimerEvent(timerCompleteEvent);
            return timerObject;
        }
        return null;
    }
    /// <summary>
    /// Timer variables are declared only for timed quizzes. QuizAdvanceModeWarningShown has no quiz
    /// key and is added on every call.
    /// </summary>
    public void AddVariables(Zaldaren.Bridgewater.Player.bwContent bwContent)
    {
        if(Timed)
        {
            bwContent.AddVariable(TimerExpiredVariable,eVarType.boolean,BridgeWaterValueHelper.GetBooleanString(false), true);
            bwContent.AddVariable(TimerStoppedVariable, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
        }
        bwContent.AddVariable("QuizAdvanceModeWarningShown", eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
        
        // Outside ResultsSlides mode, each question interaction declares its CurrentQuizVar. A
        // bank declares its own variable plus one for each of its question slides that has an
        // interaction.
        if (ResultsMode != QuizResultsMode.ResultsSlides)
        {
            foreach (var childSlideBase in QuestionSlides)
            {
                var currentQuizInteraction = childSlideBase.GetInteraction();
                if (currentQuizInteraction != null)
                {
                    bwContent.AddVariable(currentQuizInteraction.CurrentQuizVar, eVarType.str, string.Empty, true);
                }
                else if (childSlideBase is IQuestionBankSlide bank)
                {
                    bwContent.AddVariable(bank.CurrentQuizVar, eVarType.str, string.Empty, true);
                    foreach (var question in bank.GetQuestionSlides().Select(q => q.GetInteraction()).Where(i => i != null))
                    {
                        bwContent.AddVariable(question.CurrentQuizVar, eVarType.str, string.Empty, true);
                    }
                }
            }
        }
    }
    #region Deserialization / Serialization

    /// <summary>
    /// Applies one legacy entry per call and returns true once the entry is used. The checks run in
    /// order and the first matching key wins. The questionids entry is read from its legacy
    /// wrapper.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;
        object val;
        if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "questionids")) != null)
        {
            questionIds = new QuestionIDs((LegacyQuestionIDs)val);
            return true;
        }
        if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, nameof(resultsdatalist))) != null)
        {
            resultsdatalist = (ResultQuestionDataList)val;
            return true;
        }

        if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, nameof(resultsmode))) != null)
        {
            resultsmode = (QuizResultsMode)val;
            return true;
        }
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof(timed), ref timed))
            return true;

        if (Zaldaren.Runtime.Serialization.Serialization.GetString(entry, c, nameof(name), ref name))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, nameof(passingscore), ref passingscore))
            return true;
        // An old "timelimit" entry holds whole minutes and is converted (0 becomes zero, then the
        // clamp below raises it to one minute). The method does not return here, so such an entry
        // ends up reported as not handled.
        var timeLimit = 1;
        if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, "timelimit", ref timeLimit))
        {
            timeLimitTimeSpan = new TimeSpan(0, timeLimit, 0);
        }
        if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, nameof(timeLimitTimeSpan))) != null)
        {
            timeLimitTimeSpan = (TimeSpan)val;
            return true;
        }
        // Runs for every entry not handled earlier, keeping the limit at one minute or more.
        if (timeLimitTimeSpan < MinTimeLimitTimeSpan)
            timeLimitTimeSpan = MinTimeLimitTimeSpan;
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof(showcorrectincorrectinreview), ref showcorrectincorrectinreview))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof(reviewIncorrectQuestionsOnly), ref reviewIncorrectQuestionsOnly))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof(resetIncorrectQuestionsOnly), ref resetIncorrectQuestionsOnly))
            return true;
        if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, nameof(timermode))) != null)
        {
            timermode = (TimerMode)val;
            return true;
        }
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, nameof(passpointsguid), ref passpointsguid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, nameof(passpctguid), ref passpctguid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, nameof(scorepctguid), ref scorepctguid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, nameof(scorepointsguid), ref scorepointsguid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, "totalquizzesguid", ref totalQuizzesGuid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, "failedquizzesguid", ref failedQuizzesGuid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, "passedquizzesguid", ref passedQuizzesGuid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, nameof(passedguid), ref passedguid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, nameof(resultslideguid), ref resultslideguid))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof(mustpass), ref mustpass))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof(onlyScoreViewedQuestions), ref onlyScoreViewedQuestions))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof(roundUpScorePercent), ref roundUpScorePercent))
            return true;

        return false;
    }
    /// <summary>
    /// Writes every persisted field as attributes and child elements; defaultids is not written.
    /// Feature references are added for partial scoring, round-up and incorrect-only review or
    /// reset.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        xelement.Add(
            questionIds.CreateXElement(writer, "questionIdLst"),
            new XAttribute("timed", timed),
            new XAttribute("name", name),
            new XAttribute("passScore", passingscore),
            new XAttribute("timeLimit", timeLimitTimeSpan),
            EnumValue.ToXAttribute("timerMode", timermode),
            new XAttribute("passPoints", passpointsguid),
            new XAttribute("passPct", passpctguid),
            new XAttribute("scorePoints", scorepointsguid),
            new XAttribute("scorePct", scorepctguid),
            new XAttribute("passG", passedguid),
            new XAttribute("totalQuizzesG", totalQuizzesGuid),
            new XAttribute("passedQuizzesG", passedQuizzesGuid),
            new XAttribute("failedQuizzesG", failedQuizzesGuid),
            new XAttribute("resultSldG", resultslideguid),
            EnumValue.ToXAttribute("resultMode", resultsmode),
            resultsdatalist.CreateXElement(writer, "dataLst"),
            new XAttribute("showcorrectincorrectinreview", showcorrectincorrectinreview),
            new XAttribute("reviewincorrectquestionsonly", reviewIncorrectQuestionsOnly),
            new XAttribute("resetincorrectquestionsonly", resetIncorrectQuestionsOnly),
            new XAttribute("mustPass", mustpass)
        );
        xelement.Add(new XAttribute("onlyScoreViewedQuestions", onlyScoreViewedQuestions));
        xelement.Add(new XAttribute("roundUpScorePercent", roundUpScorePercent));

        if (onlyScoreViewedQuestions)
        {
            writer.AddFeatureReference(ManifestFeatures.MultipleQuizTracking.FeatureName);
        }

        if (roundUpScorePercent)
        {
            writer.AddFeatureReference(ManifestFeatures.RoundUpScorePercent.FeatureName);
        }

        if (reviewIncorrectQuestionsOnly || resetIncorrectQuestionsOnly )
        {
            writer.AddFeatureReference(ManifestFeatures.ReviewIncorrectOnly.FeatureName);
        }

        // Check if the feature is ALREADY added (e.g. from a Trigger). We don't want to check triggers again.
        if (!writer.Context.ContainsWrittenFeature(ManifestFeatures.CombinedResultVariables.FeatureName))
        {
            // Standard check for this Quiz instance
            if (MustPass && ResultsMode == QuizResultsMode.ResultsSlides)
            {
                var failedVar = ProjectFile.Current.Variables.Find(FailedQuizzesGuid);
                var passedVar = ProjectFile.Current.Variables.Find(PassedQuizzesGuid);
                var totalVar = ProjectFile.Current.Variables.Find(TotalQuizzesGuid);

                if ((failedVar?.UseCount > 0) || (passedVar is { UseCount: > 0}) || (totalVar is { UseCount: > 0 }))
                {
        
                    writer.AddFeatureReference(ManifestFeatures.CombinedResultVariables.FeatureName);
                }
            }
        }
        return xelement;
    }
    /// <summary>
    /// Attributes read with a bool, int, Guid or TimeSpan cast must be present, or the XAttribute
    /// conversion throws. Optional attributes keep the current field value, or fall back to Empty
    /// or false. The question ids arrive through LegacyIds_Deserialized, not in this method.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        var legacyQuestionIds = new LegacyQuestionIDs(xelement.Element("questionIdLst"), context);
        legacyQuestionIds.Deserialized += LegacyIds_Deserialized;
        timed = (bool)xelement.Attribute("timed");
        name = (string)xelement.Attribute("name");
        passingscore = (int)xelement.Attribute("passScore");
        timeLimitTimeSpan = (TimeSpan)xelement.Attribute("timeLimit");
        timermode = xelement.Attribute<TimerMode>("timerMode");   
        passpointsguid = (Guid)xelement.Attribute("passPoints");
        passpctguid = (Guid)xelement.Attribute("passPct");
        scorepointsguid = (Guid)xelement.Attribute("scorePoints");
        scorepctguid = (Guid)xelement.Attribute("scorePct");
        passedguid = (Guid)xelement.Attribute("passG");
        resultslideguid = (Guid)xelement.Attribute("resultSldG");
        resultsmode = xelement.Attribute<QuizResultsMode>("resultMode");
        resultsdatalist = new ResultQuestionDataList(xelement.Element("dataLst"), context);
        showcorrectincorrectinreview = xelement.HasAttribute("showcorrectincorrectinreview") ? (bool)xelement.Attribute("showcorrectincorrectinreview") : showcorrectincorrectinreview;
        reviewIncorrectQuestionsOnly = xelement.HasAttribute( "reviewincorrectquestionsonly") ? (bool)xelement.Attribute("reviewincorrectquestionsonly")  : reviewIncorrectQuestionsOnly;
        resetIncorrectQuestionsOnly = xelement.HasAttribute("resetincorrectquestionsonly") ? (bool)xelement.Attribute("resetincorrectquestionsonly") : resetIncorrectQuestionsOnly;
        mustpass = (bool)xelement.Attribute("mustPass");
        // legacy quizzes didn't have combined quiz vars
        totalQuizzesGuid = xelement.HasAttribute("totalQuizzesG") ? (Guid)xelement.Attribute("totalQuizzesG") : Guid.Empty;
        passedQuizzesGuid = xelement.HasAttribute("passedQuizzesG") ? (Guid)xelement.Attribute("passedQuizzesG") : Guid.Empty;
        failedQuizzesGuid = xelement.HasAttribute("failedQuizzesG") ? (Guid)xelement.Attribute("failedQuizzesG") : Guid.Empty;
        if (timeLimitTimeSpan < MinTimeLimitTimeSpan)
            timeLimitTimeSpan = MinTimeLimitTimeSpan;
        onlyScoreViewedQuestions = xelement.HasAttribute("onlyScoreViewedQuestions") && (bool)xelement.Attribute("onlyScoreViewedQuestions");
        roundUpScorePercent = xelement.HasAttribute("roundUpScorePercent") && (bool)xelement.Attribute("roundUpScorePercent");
    }

    /// <summary>
    /// Replaces questionIds once the legacy list reports it has finished deserializing.
    /// </summary>
    void LegacyIds_Deserialized(object sender, EventArgs e)
    {
        if (sender is LegacyQuestionIDs legacyIds)
        {
            questionIds = new QuestionIDs(legacyIds);
        }
    }
    #endregion

    #region ISerializable Members
    protected Quiz(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// The keys and value types match what SetObjectData reads, including the lower-case literal
    /// keys for the combined GUIDs. The question ids are stored in the legacy wrapper.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("questionids", new LegacyQuestionIDs(questionIds.ToList())); // Legacy questionIDs for backwards compatibility
        info.AddValue(nameof(timed), timed);
        info.AddValue(nameof(name), name);
        info.AddValue(nameof(passingscore), passingscore);
        info.AddValue(nameof(timeLimitTimeSpan), timeLimitTimeSpan);
        info.AddValue(nameof(timermode), timermode);
        info.AddValue(nameof(passpointsguid), passpointsguid);
        info.AddValue(nameof(passpctguid), passpctguid);
        info.AddValue(nameof(scorepctguid), scorepctguid);
        info.AddValue(nameof(scorepointsguid), scorepointsguid);
        info.AddValue(nameof(passedguid), passedguid);
        info.AddValue("totalquizzesguid", totalQuizzesGuid);
        info.AddValue("passedquizzesguid", passedQuizzesGuid);
        info.AddValue("failedquizzesguid", failedQuizzesGuid);
        info.AddValue(nameof(resultslideguid), resultslideguid);
        info.AddValue(nameof(resultsmode), resultsmode);
        info.AddValue(nameof(resultsdatalist), resultsdatalist);
        info.AddValue(nameof(showcorrectincorrectinreview), showcorrectincorrectinreview);
        info.AddValue(nameof(reviewIncorrectQuestionsOnly), reviewIncorrectQuestionsOnly);
        info.AddValue(nameof(resetIncorrectQuestionsOnly), resetIncorrectQuestionsOnly);
        info.AddValue(nameof(mustpass), mustpass);
        info.AddValue(nameof(onlyScoreViewedQuestions), onlyScoreViewedQuestions);
        info.AddValue(nameof(roundUpScorePercent), roundUpScorePercent);
    }
    #endregion

    #region Ctor

    /// <summary>
    /// Everything happens in one undo group: the collection is recorded, the quiz is removed, and
    /// each of the eight variables is removed and kept in removedvariables.
    /// </summary>
    public void RemoveQuiz()
    {
        using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.RemoveQuiz))
        {
            undo.Add(Quizzes);
            Quizzes.Remove(this);
            removedvariables.Clear();
            RemoveVariable(scorepointsguid);
            RemoveVariable(scorepctguid);
            RemoveVariable(passpointsguid);
            RemoveVariable(passpctguid);
            RemoveVariable(passedguid);
            RemoveVariable(failedQuizzesGuid);
            RemoveVariable(passedQuizzesGuid);
            RemoveVariable(totalQuizzesGuid);
        }
    }

    /// <summary>
    /// Records the variable before removing it, so RestoreRemovedVariables can add it back.
    /// </summary>
    private void RemoveVariable(Guid guid)
    {
        var v = ProjectFile.Current.Variables.Find(guid);
        if (v != null)
        {
            removedvariables.Add(v);
            ProjectFile.Current.Variables.Remove(v);
        }
    }

    /// <summary>
    /// Filled by RemoveVariable and emptied by RemoveQuiz and RestoreRemovedVariables. It is never
    /// persisted.
    /// </summary>
    [SerializationTestIgnore]
    private readonly List<IVariable> removedvariables = new();

    /// <summary>
    /// Adds back only the variables the project does not already contain, then clears the list, so
    /// a second call does nothing.
    /// </summary>
    public void RestoreRemovedVariables()
    {
        foreach (var v in removedvariables)
        {
            AddVariable(v);
        }
        removedvariables.Clear();
    }

    private static void AddVariable(IVariable v)
    {
        if (v != null && !ProjectFile.Current.Variables.Contains(v))
            ProjectFile.Current.Variables.Add(v);
    }

    #endregion


    #region IObjectComboBoxItem
    /// <summary>
    /// Shows the quiz by its name with no image or thumbnail, and it can always be selected.
    /// Setting the image or thumbnail has no effect.
    /// </summary>
    object IObjectComboBoxItem.Object => this;
    System.Drawing.Image IObjectComboBoxItem.Image
    {
        get => null;
        set { }
    }
    Guid IObjectComboBoxItem.ThumbnailId
    {
        get => Guid.Empty;
        set { }
    }
    bool IObjectComboBoxItem.CanSelect => true;
    string IObjectComboBoxItem.DisplayName => Name;
    string IObjectComboBoxItem.TypeName => CaptureResources.Resources.Quiz;

    #endregion

}
