/*
 * Maintains a quiz definition in the authoring model and turns it into player objects at publish
 * time. It works in three stages. First, it creates, renames and removes the project variables
 * that hold a quiz's score, pass mark, pass flag and combined counts, and stores their Guids in
 * the model. Second, it tracks which question slides belong to the quiz, either listed explicitly
 * or picked up by default from the result slide's scene, or which child result slides feed a
 * combined quiz. Third, GetQuizObject, GetTimerObject and AddVariables read that state to build
 * the player's quiz, its timer and its variables. Several branches change behaviour depending on
 * whether the CombinedResultsSlide and MultipleQuizTracking features are available.
 */
namespace ElbeLia.DataModel.Quiz {
    using Zaldaren.Bridgewater;
    using Zaldaren.Bridgewater.Player;
    using Zaldaren.Bridgewater.Player.Actions;
    using Zaldaren.Bridgewater.Player.Actions.Navigation;
    using Zaldaren.Bridgewater.Player.Actions.Object;
    using Zaldaren.Bridgewater.Player.Actions.Quizzing;
    using Zaldaren.Bridgewater.Player.Events;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Quizzing;
    using Zaldaren.Bridgewater.Player.SlideMap;
    using Zaldaren.Bridgewater.Player.Windows;
    using Zaldaren.Collections;
    using Zaldaren.Collections.Generic;
    using Zaldaren.Configuration;
    using Zaldaren.DataModel.Collections;
    using Zaldaren.DataModel.Design;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleTypes;
    using Zaldaren.DataModel.Storyline.Common;
    using Zaldaren.DataModel.Storyline.Quiz;
    using Zaldaren.DataModel.Storyline.Scene;
    using Zaldaren.Design;
    using Zaldaren.Design.Publish;
    using Zaldaren.Design.Publish.Player;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Design.Triggers.UI;
    using Zaldaren.Runtime.Serialization;
    using ElbeLia.Common;
    using ElbeLia.DataModel.Scene;
    using ElbeLia.Properties;
    using ElbeLia.Quiz;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;
    using Zaldaren.Undo;
    using Microsoft.Extensions.Logging;
    using Player;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Zaldaren.DataModel.HTML;

    /// <summary>
    /// Generic base for quizzes whose data lives in a QuizModel-derived model. Every property reads
    /// from or writes to Model. Setters change the model only when the value differs, and most of
    /// them mark the quiz and its owning collection dirty only when MultipleQuizTracking is
    /// available.
    /// </summary>
    [Serializable]
    public abstract class Quiz<TModel> : Zaldaren.DataModel.History.HistoryCollectionItem<TModel>,
                                         Zaldaren.Design.Triggers.UI.IObjectComboBoxItem,
                                         Zaldaren.Design.Publish.IQuiz,
                                         IPlayerQuiz,
                                         Zaldaren.Player.IPlayerTimer,
                                         Zaldaren.Design.IResultSlideIdentifier,
                                         ElbeLia.Quiz.IShowCorrectIncorrectResponsesWhenReviewingOptions
        where TModel : Zaldaren.DataModel.Storyline.Quiz.QuizModel, new() {

        /// <summary>
        /// Names the player action group that GetQuizObject attaches to the quiz. GetTimerObject
        /// builds a path under this quiz's UniqueKey ending in this name, so that an expired timer
        /// runs the same evaluation.
        /// </summary>
        public const string EvaluateQuizActionGroup = "EvaluateQuiz";

        #region private fields

        /// <summary>
        /// Wrapper over Model.ResultsDataList. The ResultsDataList property falls back to a new
        /// wrapper whenever this is null. OnModelChanged forwards to it when it is set, and the
        /// legacy "resultsdatalist" entry resets it to null after replacing the model list.
        /// </summary>
        private ResultQuestionDataList resultsdatalist;

        [SerializationTestIgnore]
        private List<Guid> defaultids = new List<Guid>();

        [SerializationTestIgnore]
        private List<IVariable> removedvariables = new List<IVariable>();

        /// <summary>
        /// Prefix of the message-scene slide id built by TimerPromptSlideId.
        /// </summary>
        private const string TimerPromptSlideIdBase = "TimerPromptSlide";

        #endregion

        #region constructors

        /// <summary>
        /// Records the result slide in the model and then creates or renames this quiz's variables
        /// in the story, so a quiz built this way has its name and score variables from the start.
        /// </summary>
        protected Quiz(Story story, ISlideBase resultSlide, TModel model) : base(model) {
            Model.ResultSlideGuid = resultSlide.Guid;
            EnsureVariables(story);
        }

        #endregion

        #region protected constructors

        /// <summary>
        /// Wraps an existing model without touching project variables. Callers that need variables
        /// must call EnsureVariables themselves.
        /// </summary>
        protected Quiz(TModel model) : base(model) { }

        #endregion

        #region OnModelChanged

        /// <summary>
        /// Lets the cached results list refresh from the model too; the null check skips it when no
        /// wrapper has been stored.
        /// </summary>
        public override void OnModelChanged() {
            base.OnModelChanged();
            resultsdatalist?.OnModelChanged();
        }

        #endregion

        #region EnsureUniqueName

        /// <summary>
        ///     This function can be called any number of times.  it ensures there is a unique name for this object.
        /// </summary>
        /// <param name="project">The project in which the check for uniqueness is performed</param>
        /// <param name="forceRename">If true, the name will be regenerated uniquely, regardless of whether or not it exists</param>
        public void EnsureUniqueName(IProject project, bool forceRename = false) {
            // Ensure unique name
            if (this.NameExists(this.Name) || forceRename) {
                // Spaces are stripped because the name is the prefix of variable names such as
                // Name + ".ScorePercent".
                this.Name = this.GetUniqueName(project)
                                .Replace(" ", "");
            }
        }

        #endregion

        #region EnsureVariables

        /// <summary>
        ///     This function can be called any number of times.  it ensures there are variables for this specific object.
        ///     It also handles
        ///     updating variables for legacy score
        /// </summary>
        public void EnsureVariables(IProject project, bool forceRenameQuiz = false) {
            // Base player path for this quiz. Each variable's PropertyPath appends a member such
            // as ".$PercentScore" to it, and UpdatePropertyPaths rebuilds the same paths later.
            var path = PlayerUtils.BuildPath("_player", this.UniqueKey);

            // Ensure unique name - but only if we don't have variables already
            if ((string) this.Model.Name == string.Empty || forceRenameQuiz) {
                // A quiz that already has a name keeps it unless a rename is forced; this is what
                // makes repeated calls stable.
                this.Model.Name = this.GetUniqueName(project)
                                     .Replace(" ", "");
            }

            // Make sure that variables names match scoring results names if the results slide options are enabled
            if (FeatureExtensions.IsAvailable(Features.CombinedResultsSlide, true) && !forceRenameQuiz) {
                // Existing variables are renamed to the current quiz name. This is skipped when
                // the name was just regenerated by a forced rename.
                this.EnsureVariablesMatchQuizName();
            }

            // Score and pass variables are created in every case except one: a combined-results
            // quiz that must pass, with the CombinedResultsSlide feature on. That case tracks pass
            // state through the variables below instead.
            if (!FeatureExtensions.IsAvailable(Features.CombinedResultsSlide) ||
                this.Model.ResultsMode != QuizResultsMode.CombinedResultsSlide || !this.Model.MustPass) {
                this.EnsureScoringVariables(project, path);
            }

            // Only a combined-results, must-pass quiz gets the Passed variable, and it also gets
            // the three combined count variables when CombinedResultsSlide is available.
            if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                if (this.Model.ResultsMode == QuizResultsMode.CombinedResultsSlide && this.Model.MustPass) {
                    this.EnsurePassedVariable(project, path);

                    if (FeatureExtensions.IsAvailable(Features.CombinedResultsSlide)) {
                        this.EnsureQuizCountVariables(project, path);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Boolean "&lt;Name&gt;.Passed" variable starting at false when none with that name
        /// exists. The model then stores the new variable's Guid. If a variable of that name
        /// already exists, PassedGuid is left as it was.
        /// </summary>
        private void EnsurePassedVariable(IProject project, string path) {
            // Create passed variable
            if (!project.Variables.FindByName(this.Name + ".Passed")) {
                var passed = new Variable(this.Name + ".Passed", VariableDataType.Boolean, "false", Guid.Empty,
                    VariableType.Quiz) {
                    PropertyPath = path + ".$Passed"
                };

                this.Model.PassedGuid = passed.Guid;

                passed.UseCount++;

                project.Variables.Add(passed);
            }
        }

        /// <summary>
        /// Creates the numeric "&lt;Name&gt;.CombinedTotal", "&lt;Name&gt;.CombinedPassed" and
        /// "&lt;Name&gt;.CombinedFailed" variables, each starting at "0", and stores their Guids in
        /// the model. Each one is checked by name on its own, so a partial set is completed rather
        /// than duplicated.
        /// </summary>
        private void EnsureQuizCountVariables(IProject project, string path) {
            if (!project.Variables.FindByName(this.Name + ".CombinedTotal")) {
                var totalQuizzes = new Variable(this.Name + ".CombinedTotal", VariableDataType.Numeric, "0",
                    Guid.Empty, VariableType.Quiz) {
                    PropertyPath = path + ".$CombinedTotal"
                };

                this.Model.TotalQuizzesGuid = totalQuizzes.Guid;

                totalQuizzes.UseCount++;

                project.Variables.Add(totalQuizzes);
            }

            if (!project.Variables.FindByName(this.Name + ".CombinedPassed")) {
                var totalPassed = new Variable(this.Name + ".CombinedPassed", VariableDataType.Numeric, "0",
                    Guid.Empty, VariableType.Quiz) {
                    PropertyPath = path + ".$CombinedPassed"
                };

                this.Model.PassedQuizzesGuid = totalPassed.Guid;

                totalPassed.UseCount++;

                project.Variables.Add(totalPassed);
            }

            if (!project.Variables.FindByName(this.Name + ".CombinedFailed")) {
                var totalFailed = new Variable(this.Name + ".CombinedFailed", VariableDataType.Numeric, "0",
                    Guid.Empty, VariableType.Quiz) {
                    PropertyPath = path + ".$CombinedFailed"
                };

                this.Model.FailedQuizzesGuid = totalFailed.Guid;

                totalFailed.UseCount++;

                project.Variables.Add(totalFailed);
            }
        }

        /// <summary>
        /// Creates up to four numeric variables, all starting at "0". Their names and player
        /// members differ: ScorePercent maps to $PercentScore, ScorePoints to $Score, PassPoints to
        /// $PassScore and PassPercent to $PassPercent. An existing variable with the same name is
        /// left alone and its Guid is not written to the model.
        /// </summary>
        private void EnsureScoringVariables(IProject project, string path) {
            // create score percent
            if (!project.Variables.FindByName(this.Name + ".ScorePercent")) {
                var percent = new Variable(this.Name + ".ScorePercent", VariableDataType.Numeric, "0",
                    Guid.Empty, VariableType.Quiz) {
                    PropertyPath = path + ".$PercentScore"
                };

                this.Model.ScorePercentGuid = percent.Guid;

                percent.UseCount++;

                project.Variables.Add(percent);
            }

            if (!project.Variables.FindByName(this.Name + ".ScorePoints")) {
                var points = new Variable(this.Name + ".ScorePoints", VariableDataType.Numeric, "0",
                    Guid.Empty, VariableType.Quiz) {
                    PropertyPath = path + ".$Score"
                };

                this.Model.ScorePointsGuid = points.Guid;

                points.UseCount++;

                project.Variables.Add(points);
            }

            // create Passing Score
            if (!project.Variables.FindByName(this.Name + ".PassPoints")) {
                var pointsPass = new Variable(this.Name + ".PassPoints", VariableDataType.Numeric, "0",
                    Guid.Empty, VariableType.Quiz) {
                    PropertyPath = path + ".$PassScore"
                };

                this.Model.PassPointsGuid = pointsPass.Guid;

                pointsPass.UseCount++;

                project.Variables.Add(pointsPass);
            }

            // create Passing Score
            if (!project.Variables.FindByName(this.Name + ".PassPercent")) {
                var pctPass = new Variable(this.Name + ".PassPercent", VariableDataType.Numeric, "0",
                    Guid.Empty, VariableType.Quiz) {
                    PropertyPath = path + ".$PassPercent",
                };

                this.Model.PassPercentGuid = pctPass.Guid;

                pctPass.UseCount++;

                project.Variables.Add(pctPass);
            }
        }

        /// <summary>
        ///     updates variables based on a round-trip deserialization
        /// </summary>
        public void UpdatePropertyPaths(IProject project) {
            // Looks variables up by the Guids held in the model, not by name, so renamed variables
            // are still found. Any Guid with no matching variable is skipped. GetQuizObject calls
            // this before building the player quiz so the paths follow the current UniqueKey.
            var variables = project.Variables;

            var path = PlayerUtils.BuildPath("_player", this.UniqueKey);
            var variable = variables.Find(this.Model.ScorePercentGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$PercentScore";
            }

            variable = variables.Find(this.Model.ScorePointsGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$Score";
            }

            variable = variables.Find(this.Model.PassPointsGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$PassScore";
            }

            variable = variables.Find(this.Model.PassPercentGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$PassPercent";
            }

            variable = variables.Find(this.Model.PassedGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$Passed";
            }

            variable = variables.Find(this.Model.TotalQuizzesGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$CombinedTotal";
            }

            variable = variables.Find(this.Model.PassedQuizzesGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$CombinedPassed";
            }

            variable = variables.Find(this.Model.FailedQuizzesGuid);
            if (variable != null) {
                variable.PropertyPath = path + ".$CombinedFailed";
            }
        }

        #endregion

        #region SetDefaultQuestions

        /// <summary>
        /// Checks the QuestionIDs of every quiz in the story, this one included. Each such read
        /// validates that quiz's list and may drop ids from its model.
        /// </summary>
        private bool IsSlideInAnyQuiz(ISlide slide, Story story) {
            return story.QuizManager.GetQuizzes()
                        .Any(quiz => quiz.QuestionIDs.Any(guid => guid.Equals(slide.Guid)));
        }

        #endregion

        #region GetUniqueName

        /// <summary>
        /// Produces a candidate name without assigning it. With CombinedResultsSlide it checks quiz
        /// names through NameExists. Without it, it checks for project variables named
        /// "&lt;candidate&gt;.ScorePercent".
        /// </summary>
        private string GetUniqueName(IProject project) {
            var name = "";
            if (FeatureExtensions.IsAvailable(Features.CombinedResultsSlide)) {
                const string baseName = "Quiz";
                var count = 1;
                // Trace: if "Quiz1" is taken, count++ yields 1 first, so "Quiz1" is checked a
                // second time, count is now 2, and the next pass moves on to "Quiz2".
                name = baseName + count;

                bool repeat;
                do {
                    repeat = false;
                    if (this.NameExists(name)) {
                        name = baseName + count++;
                        repeat = true;
                    }
                } while (repeat);
            } else {
                const string baseName = "Results";
                var count = 1;
                // This branch tries "Results" first and then "Results1", "Results2" and so on. The
                // variable name comparison is case-sensitive, unlike NameExists.
                name = baseName;

                bool repeat;
                do {
                    repeat = false;
                    foreach (var variable in project.Variables) {
                        if (variable.Name == name + ".ScorePercent") {
                            name = baseName + count++;
                            repeat = true;
                            break;
                        }
                    }
                } while (repeat);
            }

            return name;
        }

        #endregion

        #region ValidateQuestions

        /// <summary>
        /// With addDefaults it rebuilds defaultids from the result slide's scene. In every case it
        /// then removes invalid explicit ids from the model, which is why reading QuestionIDs can
        /// change the model.
        /// </summary>
        private void ValidateQuestions(bool addDefaults) {
            if (addDefaults) {
                var quizManager = StoryFile.CurrentProject.QuizManager;

                this.defaultids.Clear();
                var resultslide = ProjectFile.Current.GetSlide(this.ResultSlideGuid);

                if (resultslide != null) {
                    IResultsInteraction quizResultSlide = null;
                    // Walks the scene backwards from its last slide. A results interaction sets
                    // quizResultSlide only when it is this quiz's result slide; any other results
                    // slide clears it. Collection therefore runs from this result slide back to
                    // the previous one. Example scene [Q1, R_other, Q2, Q3, R_this, Q4]: Q4 is
                    // skipped, R_this starts collection, Q3 and Q2 are added, R_other stops it,
                    // and Q1 is skipped.
                    for (var i = resultslide.Scene.Slides.Count - 1; i > -1; i--) {
                        var sl = resultslide.Scene.Slides[i] as IStorylineSlideBase;
                        var interaction = sl.GetInteraction();
                        var questionBankSlide = sl as IQuestionBankSlide;
                        if (interaction != null || questionBankSlide != null) {
                            var result = interaction as IResultsInteraction;
                            if (result != null) {
                                quizResultSlide = (sl == resultslide) ? result : null;
                            } else if (quizResultSlide != null && !IsSlideInAnyQuiz(sl, sl.Project as Story)) {
                                // we have just found the corresponding result slide
                                // and this is a question not in any other quiz.
                                if (interaction != null) {
                                    // A question that the author deselected for this quiz carries
                                    // an exclusion for this quiz's Guid. That exclusion keeps it
                                    // out of the defaults, which is how SetQuestionIDs removes a
                                    // default question.
                                    if (!interaction.ExcludeFromQuizId(this.Guid)) {
                                        this.defaultids.Add(sl.Guid);
                                    }
                                } else if (questionBankSlide != null &&
                                           !questionBankSlide.ExcludeFromQuizId(this.Guid)) {
                                    this.defaultids.Add(sl.Guid);
                                }
                            }
                        }
                    }
                }
            }

            // go ahead and remove any bad slides from the list
            var badids = new List<Guid>();
            // An explicit id is invalid when its slide is missing, or when the slide is not a
            // question bank and has either no interaction or a results interaction. Question bank
            // slides are kept whatever they contain.
            foreach (var qid in this.QuestionIdList) {
                var slide = ProjectFile.Current.GetSlide(qid) as IStorylineSlideBase;
                if (slide != null) {
                    if (!(slide is IQuestionBankSlide)) {
                        var interaction = slide.GetInteraction();
                        if (interaction == null || interaction is IResultsInteraction) {
                            badids.Add(qid);
                        }
                    }
                } else {
                    badids.Add(qid);
                }
            }

            // Invalid ids are collected first and then removed as GuidItemValue children of the
            // model. Duplicate entries for the same bad Guid are all removed.
            foreach (var el in this.Model.QuestionIds.ChildElements.OfType<GuidItemValue>()) {
                if (badids.Contains((Guid) el.Value)) {
                    el.Remove();
                }
            }
        }

        /// <summary>
        /// Reads the QuizModel default and not this quiz's PassingScore.
        /// </summary>
        public int DefaultPassingScore {
            get => QuizModel.Defaults.PassingScore;
        }

        #endregion

        #region properties

        #region public properties

        #region ElbeLia.DataModel.Quiz.IQuiz Implementation

        /// <summary>
        /// Player variable name derived from UniqueKey. GetTimerObject sets it to true when the
        /// timer completes, and AddVariables declares it only for timed quizzes.
        /// </summary>
        public string TimerExpiredVariable {
            get => this.UniqueKey + "_TimerExpired";
        }

        /// <summary>
        /// Declared alongside TimerExpiredVariable in AddVariables when the quiz is timed.
        /// </summary>
        public string TimerStoppedVariable {
            get => this.UniqueKey + "_TimerStopped";
        }

        /// <summary>
        /// Declared by GetQuizObject only when ResetIncorrectQuestionsOnly is set.
        /// </summary>
        public string RetryModeFirstSlideJumpVariable {
            get => this.UniqueKey + "_RetryModeFirstSlideJump";
        }

        /// <summary>
        /// Raw explicit ids converted from the model, with no validation and no default slides.
        /// </summary>
        private IList<Guid> QuestionIdList {
            get => (List<Guid>) this.Model.QuestionIds;
        }

        /// <summary>
        /// Runs validation without rebuilding defaults before returning, so invalid ids are removed
        /// from the model as a side effect of reading.
        /// </summary>
        public IList<Guid> QuestionIDs {
            get {
                this.ValidateQuestions(false);
                return this.QuestionIdList;
            }
        }

        #endregion

        #region GetQuestionIDs

        /// <summary>
        /// Validates with defaults, then returns explicit ids followed by default ids, sorted by
        /// ProjectOrderSlideGuidComparer. Default slides must not belong to any quiz, and this
        /// quiz's explicit ids count as belonging to one, so the two parts do not overlap.
        /// </summary>
        public List<Guid> GetQuestionIDs() {
            var ids = new List<Guid>();

            // Give it a validation
            this.ValidateQuestions(true);

            ids.AddRange(this.QuestionIdList);
            ids.AddRange(this.defaultids);

            ids.Sort(new ProjectOrderSlideGuidComparer(ids.Count));

            return ids;
        }

        #endregion

        #region AddQuestionID

        /// <summary>
        /// Adding an id that is already listed explicitly does nothing. Only the model list is
        /// checked, so a slide that is currently a default is added as an explicit entry.
        /// </summary>
        public void AddQuestionID(Guid id) {
            if (!this.QuestionIdList.Contains(id)) {
                this.Model.QuestionIds.AppendChild(new GuidItemValue(id));
            }
        }

        #endregion

        #region RemoveQuestionID

        /// <summary>
        /// Removes at most the first matching entry; an id that is not present is a no-op.
        /// </summary>
        public void RemoveQuestionID(Guid id) {
            this.Model.QuestionIds.ChildElements.OfType<GuidItemValue>()
                .FirstOrDefault(value => value.Value == id)?.Remove();
        }

        #endregion

        #region ClearQuestionIDs

        public void ClearQuestionIDs() {
            this.Model.QuestionIds.RemoveAllChildren<GuidItemValue>();
        }

        #endregion

        #region SetQuestionIDs

        /// <summary>
        /// Compares each requested id against the merged list from GetQuestionIDs, defaults
        /// included. Selecting a slide that is already a default changes nothing. Deselecting it
        /// makes the explicit removal a no-op but adds this quiz's exclusion, so ValidateQuestions
        /// stops picking it up.
        /// </summary>
        public void SetQuestionIDs(IEnumerable<(Guid id, bool selected)> newQuestionIds) {
            var oldIds = new HashSet<Guid>(this.GetQuestionIDs());
            var madeDirty = false;

            foreach (var (id, selected) in newQuestionIds) {
                var slide = ProjectFile.Current.GetSlide(id) as IStorylineSlideBase;
                // The exclusion is kept on the slide itself when the slide is an IQuizzableItem,
                // otherwise on its interaction. Both may be null for a missing slide, in which
                // case only the id list changes.
                var quizzable = slide as IQuizzableItem ?? slide?.GetInteraction();

                if (selected) {
                    if (!oldIds.Contains(id)) {
                        madeDirty = true;
                        this.AddQuestionID(id);
                        quizzable?.RemoveExcludeFromQuizID(this.Guid);
                    }
                } else if (oldIds.Contains(id)) {
                    madeDirty = true;
                    this.RemoveQuestionID(id);
                    quizzable?.AddExcludeFromQuizID(this.Guid);
                }
            }

            if (madeDirty && FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                this.MakeDirty();
            }
        }

        #endregion

        #region GetFirstSlideInQuiz

        /// <summary>
        /// Returns the earliest question slide, or null when none qualifies. Single-results quizzes
        /// rank scenes with the primary scene first and then the others in project order. Combined
        /// quizzes find their earliest child result slide and ask that child quiz instead.
        /// </summary>
        public ISlide GetFirstSlideInQuiz() {
            ISlide firstSlide = null;
            if (this.ResultsMode == QuizResultsMode.SingleResultsSlide) {
                var orderedScenes = new List<IScene>();

                // Putting the primary scene first makes its slides win over slides in scenes
                // listed before it, because ranking uses this list's IndexOf rather than scene
                // index.
                orderedScenes.Add(StoryFile.CurrentProject.Primary);

                foreach (var newScene in StoryFile.CurrentProject.Scenes) {
                    if (!orderedScenes.Contains(newScene)) {
                        orderedScenes.Add(newScene);
                    }
                }

                var ids = this.GetQuestionIDs();
                foreach (var id in ids) {
                    var slide = StoryFile.CurrentProject.GetSlide(id);
                    if (slide != null) {
                        // we have to do this because there is no guarantee that bInitComplete is false for
                        // the scene, which will cause hidden question bank slides included
                        if (slide is IQuestionBankSlide qbs) {
                            var questions = qbs.GetQuestions();
                            // Question bank slides with no questions are skipped, so an empty bank
                            // cannot become the first slide.
                            if (questions == null || questions.Count <= 0) {
                                continue;
                            }
                        }

                        if (firstSlide == null) {
                            firstSlide = slide;
                        } else {
                            var firstSceneIndex = orderedScenes.IndexOf(firstSlide.Scene);
                            var currentSceneIndex = orderedScenes.IndexOf(slide.Scene);

                            // A slide in an earlier scene wins. Within the same scene, the lower
                            // slide Index wins. Ties keep the slide found first.
                            if (currentSceneIndex < firstSceneIndex) {
                                firstSlide = slide;
                            } else if (firstSceneIndex == currentSceneIndex && slide.Index < firstSlide.Index) {
                                firstSlide = slide;
                            }
                        }
                    }
                }
            } else {
                var sltmp = (IStorylineSlideBase) null;
                // Here each entry's ID is a child quiz's result slide. This ranking uses
                // Scene.Index directly, without the primary-first ordering above.
                foreach (var resultQuestionData in this.ResultsDataList) {
                    var slide = StoryFile.CurrentProject.GetSlide(resultQuestionData.ID) as IStorylineSlideBase;

                    if (slide != null) {
                        if (sltmp == null) {
                            sltmp = slide;
                        } else {
                            // Check scene index
                            if (slide.Scene.Index < sltmp.Scene.Index) {
                                sltmp = slide;
                            } else if (sltmp.Scene.Index == slide.Scene.Index && slide.Index < sltmp.Index) {
                                // Same scene but slide is before it
                                sltmp = slide;
                            }
                        }
                    }
                }

                // Only the earliest child is followed. If its slide has no results interaction or
                // no quiz, the method returns null without trying later children.
                if (sltmp != null) {
                    var result = sltmp.GetInteraction() as IResultsInteraction;
                    if (result != null) {
                        var combinedquiz = result.GetQuiz();
                        if (combinedquiz != null) {
                            return combinedquiz.GetFirstSlideInQuiz();
                        }
                    }
                }
            }

            return firstSlide;
        }

        #endregion

        #region Timed

        /// <summary>
        /// Timing is read by GetTimerObject and AddVariables, so toggling it adds or removes the
        /// player timer and its two variables at the next publish.
        /// </summary>
        public bool Timed {
            get => this.Model.IsTimed;
            set {
                if (this.Model.IsTimed != value) {
                    this.Model.IsTimed = value;

                    if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                        this.MakeDirty();
                    }
                }
            }
        }

        #endregion

        #region TimerName

        /// <summary>
        /// Name given to the bwTimer created by GetTimerObject.
        /// </summary>
        public string TimerName {
            get => this.UniqueKey + "_timer";
        }

        #endregion

        #region SetQuizSubmissionType

        /// <summary>
        /// Works by editing the result slide's submit triggers, which is how ComputeSubmissionType
        /// reads the current type back. It returns at once when the type is unchanged. Otherwise it
        /// marks the quiz dirty before any change, including when it later returns because the
        /// result slide is missing.
        /// </summary>
        public void SetQuizSubmissionType(QuizSubmissionType value, SubmitTriggerProvider provider,
            bool deleteTriggers = true) {
            var currentSubmissionType = provider.ComputeSubmissionType(this);
            if (currentSubmissionType == value) {
                return;
            }

            MakeDirty();

            // Custom keeps the existing submit triggers and simply enables them.
            if (value == QuizSubmissionType.Custom) {
                foreach (var trigger in provider.GetSubmitTriggers(ResultSlideGuid)) {
                    trigger.Data.Enabled = true;
                    ProjectProvider.Current.NotifyTriggerChanged(trigger);
                }
            } else {
                var resultSlide = ProjectProvider.Current.GetSlide(ResultSlideGuid);
                if (resultSlide == null) {
                    return;
                }

                // For any other type, existing submit triggers are deleted when deleteTriggers is
                // true and the trigger is on the slide; otherwise they are disabled. Disabled
                // triggers stay on the slide, and a later switch to Custom can enable them again.
                foreach (var trigger in provider.GetSubmitTriggers(ResultSlideGuid)) {
                    if (deleteTriggers && resultSlide.Triggers.Contains(trigger)) {
                        resultSlide.Triggers.Remove(trigger);
                        ProjectProvider.Current.NotifyTriggerRemoved(trigger);
                    } else {
                        trigger.Data.Enabled = false;
                        ProjectProvider.Current.NotifyTriggerChanged(trigger);
                    }
                }

                if (!value.IsTracked()) {
                    // When this quiz stops being tracked after feeding combined quizzes, each
                    // combined quiz whose result slide lists this result slide drops this result
                    // slide from its results list.
                    if (currentSubmissionType == QuizSubmissionType.CombinedQuizzes) {
                        ProjectProvider.Current
                            .GetAllScenes()
                            .SelectMany(scene => scene.GetSlides())
                            .Where(projectSlide =>
                                projectSlide.GetCombinedResultSlideGuids().Contains(ResultSlideGuid))
                            .Select(combinedResultSlide =>
                                StoryFile.CurrentProject.GetQuiz(combinedResultSlide.Guid))
                            .ForEach(combinedResultSlide => { combinedResultSlide.RemoveChildResultSlide(ResultSlideGuid); });
                    }
                } else {
                    // A tracked type gets one new slide trigger that submits this quiz's result
                    // slide. It is added after the old triggers were removed or disabled, so only
                    // this one is active.
                    var trigger = TriggerBaseCreator.Create(string.Empty, TriggerType.Slide, data => {
                        data.Action = Zaldaren.Design.Triggers.Action.SubmitQuiz;
                        data.CustomActionData = CustomActionDataCreator.Create(actionData =>
                            actionData.Guid = ResultSlideGuid);
                    });

                    if (value == QuizSubmissionType.Passing) {
                        // For Passing, the trigger fires only when ScorePoints is at least
                        // PassPoints. Example: 7 points against a pass mark of 8 does not submit.
                        trigger.Conditions.AddCondition(item => {
                            item._Operator = Operators.IsGreaterThanOrEqualTo;
                            item.VariableGuid = ScorePointsGuid;
                            item.Variable2Guid = PassPointsGuid;
                            item.TriggerConditionDataType = TriggerConditionDataType.Variable;
                        });
                    }

                    resultSlide.Triggers.Add(trigger);
                    ProjectProvider.Current.NotifyTriggerAdded(trigger);
                }
            }
        }

        /// <summary>
        /// Each read or write creates and disposes its own SubmitTriggerProvider. Callers doing
        /// many changes can pass one provider to SetQuizSubmissionType instead.
        /// </summary>
        public QuizSubmissionType QuizSubmissionType {
            get {
                using (var submitTriggerProvider = new SubmitTriggerProvider()) {
                    return submitTriggerProvider.ComputeSubmissionType(this);
                }
            }

            set {
                using (var submitTriggerProvider = new SubmitTriggerProvider()) {
                    this.SetQuizSubmissionType(value, submitTriggerProvider);
                }
            }
        }

        #endregion

        #region TimerMode

        /// <summary>
        /// The model value is cast to TimerMode for the comparison, so assigning the current mode
        /// does not mark anything dirty.
        /// </summary>
        public TimerMode TimerMode {
            get => (TimerMode) this.Model.TimerMode;
            set {
                if ((TimerMode) this.Model.TimerMode != value) {
                    this.Model.TimerMode = value;
                    if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                        this.MakeDirty();
                    }
                }
            }
        }

        #endregion

        #region NameExists

        /// <summary>
        /// Checks names case-insensitively against every other quiz. The source is the owning
        /// collection, or the project's quiz manager when there is no owner and
        /// CombinedResultsSlide is available. With neither, every name is reported as free.
        /// </summary>
        public bool NameExists(string name) {
            var quizzes = this.Quizzes ??
                          (FeatureExtensions.IsAvailable(Features.CombinedResultsSlide)
                              ? StoryFile.CurrentProject.QuizManager.GetQuizzes()
                              : null);

            if (quizzes == null) {
                return false;
            }

            foreach (var quiz in quizzes) {
                if (quiz != this) {
                    if (quiz.Name.ToLower() == name.ToLower()) {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Quizzes

        /// <summary>
        /// Null when the owner is not an IQuizzes collection.
        /// </summary>
        public IQuizzes Quizzes => this.owner as IQuizzes;

        #endregion

        #region Name

        /// <summary>
        /// Registers undo before changing the model, then renames this quiz's variables so their
        /// prefix follows the new name.
        /// </summary>
        public string Name {
            get => this.Model.Name;

            set {
                if (this.Model.Name != value) {
                    this.RegisterUndo(CaptureResources.Resources.QuizName);
                    this.Model.Name = value;
                    this.EnsureVariablesMatchQuizName();
                }
            }
        }

        /// <summary>
        /// Renames each of the eight Guid-linked variables to Name plus its suffix. Example: after
        /// a rename to "Quiz2", the ScorePercent variable becomes "Quiz2.ScorePercent". Variables
        /// not found, or already correctly named, are left untouched. Each rename registers its own
        /// undo.
        /// </summary>
        private void EnsureVariablesMatchQuizName() {
            void RenameVariable(Guid varGuid, string varName) {
                var var = ProjectProvider.Current.Variables.Find(varGuid);
                var newVarName = this.Name + varName;
                if (var != null && var.Name != newVarName) {
                    var.RegisterUndo("variable renamed", "Name");
                    var.Name = newVarName;
                }
            }

            RenameVariable(this.ScorePctGuid, ".ScorePercent");
            RenameVariable(this.ScorePointsGuid, ".ScorePoints");
            RenameVariable(this.PassPointsGuid, ".PassPoints");
            RenameVariable(this.PassPctGuid, ".PassPercent");
            RenameVariable(this.PassedGuid, ".Passed");
            RenameVariable(this.TotalQuizzesGuid, ".CombinedTotal");
            RenameVariable(this.FailedQuizzesGuid, ".CombinedFailed");
            RenameVariable(this.PassedQuizzesGuid, ".CombinedPassed");
        }

        #endregion

        #endregion

        #region protected properties

        #region ToString

        public override string ToString() {
            return this.Name;
        }

        #endregion

        #region MakeDirty

        /// <summary>
        /// Under MultipleQuizTracking the owning collection is marked dirty too, so setters that
        /// call this also flag the quiz list.
        /// </summary>
        public override void MakeDirty() {
            base.MakeDirty();

            if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                this.Quizzes.MakeDirty();
            }
        }

        #endregion

        public Guid PassedQuizzesGuid => this.Model.PassedQuizzesGuid;

        public Guid FailedQuizzesGuid => this.Model.FailedQuizzesGuid;

        public int PassingScore {
            get => this.Model.PassingScore;

            set {
                if (this.Model.PassingScore != value) {
                    this.Model.PassingScore = value;
                    if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                        this.MakeDirty();
                    }
                }
            }
        }

        public TimeSpan TimeLimit {
            get => this.Model.TimeLimit;

            set {
                if (this.Model.TimeLimit != value) {
                    this.Model.TimeLimit = value;
                    if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                        this.MakeDirty();
                    }
                }
            }
        }

        public Guid ScorePointsGuid => this.Model.ScorePointsGuid;

        public Guid ScorePctGuid => this.Model.ScorePercentGuid;

        public Guid TotalQuizzesGuid => this.Model.TotalQuizzesGuid;

        public Guid PassPointsGuid => this.Model.PassPointsGuid;

        public Guid PassPctGuid => this.Model.PassPercentGuid;

        public Guid PassedGuid => this.Model.PassedGuid;

        public Guid ResultSlideGuid {
            get => this.Model.ResultSlideGuid;
            set => this.Model.ResultSlideGuid = value;
        }

        #endregion

        #endregion

        #region Variable Interaction

        /// <summary>
        /// Only a change of Guid matters; a replacement variable with the same Guid needs no
        /// update.
        /// </summary>
        public void UpdateVariable(IVariable oldVariable, IVariable newVariable) {
            if (oldVariable.Guid != newVariable.Guid) {
                var changed = new GuidChangedEventArgs(oldVariable.Guid, newVariable.Guid);
                this.UpdateGuids(changed);
            }
        }

        /// <summary>
        /// Redirects every model slot that held the old Guid to the new one. Each slot is checked
        /// on its own. Guid.Empty is ignored as the old value, so slots that are empty are not all
        /// pointed at the new variable.
        /// </summary>
        public void UpdateGuids(GuidChangedEventArgs e) {
            if (e.OldGuid != Guid.Empty) {
                if (e.OldGuid == this.Model.ScorePercentGuid) {
                    this.Model.ScorePercentGuid = e.NewGuid;
                }

                if (e.OldGuid == this.Model.ScorePointsGuid) {
                    this.Model.ScorePointsGuid = e.NewGuid;
                }

                if (e.OldGuid == this.Model.PassPercentGuid) {
                    this.Model.PassPercentGuid = e.NewGuid;
                }

                if (e.OldGuid == this.Model.PassPointsGuid) {
                    this.Model.PassPointsGuid = e.NewGuid;
                }

                if (e.OldGuid == this.Model.PassedGuid) {
                    this.Model.PassedGuid = e.NewGuid;
                }

                if (e.OldGuid == this.Model.TotalQuizzesGuid) {
                    this.Model.TotalQuizzesGuid = e.NewGuid;
                }

                if (e.OldGuid == this.Model.PassedQuizzesGuid) {
                    this.Model.PassedQuizzesGuid = e.NewGuid;
                }

                if (e.OldGuid == this.Model.FailedQuizzesGuid) {
                    this.Model.FailedQuizzesGuid = e.NewGuid;
                }
            }
        }

        /// <summary>
        /// Switching modes clears the data of the mode being left. Single-results clears the
        /// combined child list. Combined clears the explicit question ids and, under
        /// MultipleQuizTracking, rebuilds the must-pass variables for the current MustPass value.
        /// </summary>
        public QuizResultsMode ResultsMode {
            get => this.Model.ResultsMode;
            set {
                if (this.Model.ResultsMode == value) {
                    return;
                }

                this.Model.ResultsMode = value;

                if (this.Model.ResultsMode == QuizResultsMode.SingleResultsSlide) {
                    this.ResultsDataList.Clear();
                } else {
                    this.ClearQuestionIDs();
                    if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                        this.UpdateMustPassVar(this.Model.MustPass);
                    }
                }

                if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                    this.MakeDirty();
                }
            }
        }

        /// <summary>
        /// Changing MustPass adds or removes the pass-tracking variables through UpdateMustPassVar
        /// before the dirty flag is raised.
        /// </summary>
        public bool MustPass {
            get => this.Model.MustPass;
            set {
                if (this.Model.MustPass != value) {
                    this.Model.MustPass = value;
                    this.UpdateMustPassVar(value);

                    if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)) {
                        this.MakeDirty();
                    }
                }
            }
        }

        /// <summary>
        /// With create, it makes sure the Passed variable exists. Under CombinedResultsSlide it
        /// also adds the count variables and takes out the four score variables through
        /// RemoveVariable, which records them for RestoreRemovedVariables.
        /// </summary>
        private void UpdateMustPassVar(bool create) {
            var path = PlayerUtils.BuildPath("_player", this.UniqueKey);
            var p = StoryFile.CurrentProject;
            var passed = p.Variables.Find(this.Model.PassedGuid);
            if (create) {
                if (passed == null) {
                    this.EnsurePassedVariable(p, path);
                }

                if (FeatureExtensions.IsAvailable(Features.CombinedResultsSlide)) {
                    this.EnsureQuizCountVariables(p, path);
                    this.RemoveVariable(this.Model.ScorePercentGuid);
                    this.RemoveVariable(this.Model.ScorePointsGuid);
                    this.RemoveVariable(this.Model.PassPercentGuid);
                    this.RemoveVariable(this.Model.PassPointsGuid);
                }
            } else {
                // Without create, the Passed variable and the three count variables are removed
                // directly from the project, so they are not recorded in removedvariables. This
                // branch only removes; score variables come from EnsureScoringVariables.
                if (passed != null) {
                    p.Variables.Remove(passed);
                }

                var allVars = p.Variables.Find(this.Model.TotalQuizzesGuid);
                if (allVars != null) {
                    p.Variables.Remove(allVars);
                }

                passed = p.Variables.Find(this.Model.PassedQuizzesGuid);
                if (passed != null) {
                    p.Variables.Remove(passed);
                }

                passed = p.Variables.Find(this.Model.FailedQuizzesGuid);
                if (passed != null) {
                    p.Variables.Remove(passed);
                }
            }
        }

        /// <summary>
        /// Each entry pairs a child result slide's ID with a Weight, which GetQuizObject uses for
        /// combined quizzes.
        /// </summary>
        public IResultQuestionDataList ResultsDataList =>
            this.resultsdatalist ?? new ResultQuestionDataList(this.Model.ResultsDataList);

        /// <summary>
        /// Asks whether the project as a whole has slide branching, not only this quiz's slides. It
        /// is false when the current project does not implement ITriggerBranching.
        /// </summary>
        public bool HasBranching {
            get {
                var triggerBranching = ProjectProvider.Current as ITriggerBranching;
                return triggerBranching != null &&
                       triggerBranching.HasBranching(TriggerBranchingType.Slide);
            }
        }

        public bool ShowCorrectIncorrectInReview {
            get => this.Model.ShowCorrectIncorrectInReview;

            set => this.Model.ShowCorrectIncorrectInReview = value;
        }

        public bool ReviewIncorrectQuestionsOnly {
            get => this.Model.ReviewIncorrectQuestionsOnly;

            set => this.Model.ReviewIncorrectQuestionsOnly = value;
        }

        public bool ResetIncorrectQuestionsOnly {
            get => this.Model.ResetIncorrectQuestionsOnly;

            set => this.Model.ResetIncorrectQuestionsOnly = value;
        }

        /// <summary>
        /// Unlike the other option setters, this one marks the quiz dirty whatever the feature
        /// flags.
        /// </summary>
        public bool OnlyScoreViewedQuestions {
            get => this.Model.OnlyScoreViewedQuestions;

            set {
                if (this.Model.OnlyScoreViewedQuestions != value) {
                    this.Model.OnlyScoreViewedQuestions = value;
                    this.MakeDirty();
                }
            }
        }

        /// <summary>
        /// Filter string handed to the player for review; it is empty when every question is
        /// reviewed.
        /// </summary>
        public string ReviewModeStatusFilter {
            get => ReviewIncorrectQuestionsOnly ? "incorrect" : string.Empty;
        }

        public string RetryModeStatusFilter {
            get => ResetIncorrectQuestionsOnly ? "incomplete" : string.Empty;
        }

        /// <summary>
        /// Same filter as RetryModeStatusFilter but with a trailing comma.
        /// </summary>
        public string RetryModeFlashStatusFilter {
            get => ResetIncorrectQuestionsOnly ? "incomplete," : string.Empty;
        }

        #region Legacy Options

        /// <summary>
        ///     this is left for legacy reasons.  combined into ShowCorrectIncorrectInReview
        /// </summary>
        public virtual bool ShowCorrectIncorrectInReviewPassed {
            // The getter mirrors the combined option and the setter always throws, so legacy
            // callers can read it but cannot write it.
            get => this.ShowCorrectIncorrectInReview;

            set => throw new NotSupportedException();
        }

        /// <summary>
        ///     this is left for legacy reasons.  combined into ShowCorrectIncorrectInReview
        /// </summary>
        public virtual bool ShowCorrectIncorrectInReviewFailed {
            get => this.ShowCorrectIncorrectInReview;

            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Removes every entry for this result slide, not just the first one.
        /// </summary>
        public void RemoveChildResultSlide(Guid resultSlideGuid) {
            this.ResultsDataList.RemoveAll(resultQuestionData => resultQuestionData.ID == resultSlideGuid);
        }

        /// <summary>
        /// An entry is dropped when its quiz exists but no longer submits as CombinedQuizzes.
        /// Entries whose ID has no quiz are kept.
        /// </summary>
        public void RemoveInvalidChildCombinedResultSlides(SubmitTriggerProvider submitTriggerProvider) {
            this.ResultsDataList.RemoveAll(resultQuestionData =>
                StoryFile.CurrentProject.GetQuiz(resultQuestionData.ID) is IQuiz quiz &&
                submitTriggerProvider.ComputeSubmissionType(quiz) != QuizSubmissionType.CombinedQuizzes);
        }

        /// <summary>
        /// Returns true only if every reachable question is a survey, and true for an empty quiz.
        /// It returns at the first non-survey. Combined quizzes recurse into each child quiz;
        /// single-results quizzes check each question slide and each question inside a question
        /// bank.
        /// </summary>
        public bool AllQuestionsAreSurvey() {
            var allSurvey = true;

            if (this.ResultsMode == QuizResultsMode.CombinedResultsSlide) {
                foreach (var resultQuestionData in this.ResultsDataList) {
                    var slide = StoryFile.CurrentProject.GetSlide(resultQuestionData.ID) as IStorylineSlideBase;
                    if (slide != null) {
                        if (slide.GetInteraction() is IResultsInteraction result) {
                            var combinedquiz = result.GetQuiz();
                            if (combinedquiz != null) {
                                allSurvey &= combinedquiz.AllQuestionsAreSurvey();
                                if (!allSurvey) {
                                    return allSurvey;
                                }
                            }
                        }
                    }
                }
            } else {
                var ids = this.GetQuestionIDs();
                foreach (var id in ids) {
                    var slide = StoryFile.CurrentProject.GetSlide(id) as IStorylineSlideBase;
                    if (slide != null) {
                        var interaction = slide.GetInteraction();
                        if (interaction != null) {
                            // Slides that have no interaction and are not question banks leave the
                            // result unchanged.
                            allSurvey &= interaction.IsSurvey;
                        } else {
                            if (slide is IQuestionBankSlide qbs) {
                                if (allSurvey) {
                                    foreach (var q in qbs.GetQuestions()) {
                                        // The bank's scene is looked up for each question, and
                                        // questions whose slide is not found there are ignored.
                                        var scene = StoryFile.CurrentProject.QuizManager.QuestionBanks
                                            .GetScene(qbs.QuestionBankID);
                                        if (scene != null) {
                                            var innerSlide = scene.GetSlide(q.SlideGuid) as IStorylineSlideBase;
                                            if (innerSlide != null) {
                                                interaction = innerSlide.GetInteraction();
                                                if (interaction != null) {
                                                    allSurvey &= interaction.IsSurvey;
                                                    if (!allSurvey) {
                                                        return allSurvey;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (!allSurvey) {
                            return allSurvey;
                        }
                    }
                }
            }

            return allSurvey;
        }

        /// <summary>
        /// Each read rebuilds the list from GetQuestionIDs, so it validates the model and sorts
        /// again every time. Empty question banks are filtered out, as in GetFirstSlideInQuiz.
        /// </summary>
        private IEnumerable<IStorylineSlideBase> QuestionSlides {
            get {
                var slides = new List<IStorylineSlideBase>();
                var ids = this.GetQuestionIDs();
                foreach (var id in ids) {
                    var slide = StoryFile.CurrentProject.GetSlide(id) as IStorylineSlideBase;

                    if (slide != null) {
                        // we have to do this because there is no guarantee that bInitComplete is false for
                        // the scene, which will cause hidden question bank slides included
                        if (slide is IQuestionBankSlide qbs) {
                            var questions = qbs.GetQuestions();
                            if (questions == null || questions.Count <= 0) {
                                continue;
                            }
                        }

                        slides.Add(slide);
                    }
                }

                return slides;
            }
        }

        #endregion

        #region Upgrade Methods

        /// <summary>
        ///     some properties were upgraded to not make sense anymore.  This method is going to check and correct for those cases
        /// </summary>
        public void UpgradePartialScoring() {
            // Same rule GetQuizObject applies when MultipleQuizTracking is off: branching without
            // reset-incorrect-only turns on OnlyScoreViewedQuestions. It goes through the
            // property, so the quiz is marked dirty.
            if (this.HasBranching && !Model.ResetIncorrectQuestionsOnly) {
                OnlyScoreViewedQuestions = true;
            }
        }

        #endregion

        #region Player Stuff

        /// <summary>
        /// Builds the player quiz from the current project. It refreshes variable property paths
        /// first, then sets scoring and review options, the evaluation group, and either child quiz
        /// references or slide references.
        /// </summary>
        public bwQuiz GetQuizObject(Zaldaren.Player.IPlayerService playerService) {
            var sf = StoryFile.CurrentFile;

            if (sf != null) {
                this.UpdatePropertyPaths(sf.Project);
            }

            // The quiz is keyed by UniqueKey, the same key used in the variable property paths and
            // the timer's action path.
            var quiz = new bwQuiz(this.UniqueKey, this.PassingScore) {
                IsSurvey = this.AllQuestionsAreSurvey(),
                LMSText = ProjectProvider.Current.ReportingName
            };

            // If using this new option, we need to set to tell the player we always want to give a grade, even if unanswered,
            // and that we always want to use the max possible score, which will not be set until all have the possibility to be graded
            if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking)
                    ? this.OnlyScoreViewedQuestions
                    : this.HasBranching && !Model.ResetIncorrectQuestionsOnly) {
                // When partial scoring applies, unanswered questions count as blank and the
                // maximum score is calculated by the player. Which rule decides depends on
                // MultipleQuizTracking.
                quiz.SubmitUnansweredType = eSubmitUnansweredType.CountAsBlank;
                quiz.MaxScoreType = eMaxScoreType.CalculatedMaxScore;
            }

            quiz.ReviewType = Model.ReviewIncorrectQuestionsOnly ? eReviewType.MissedQuestionsOnly : eReviewType.all;
            quiz.ResetType = Model.ResetIncorrectQuestionsOnly ? eReviewType.MissedQuestionsOnly : eReviewType.all;

            var evalActGroup = new bwActionGroup(EvaluateQuizActionGroup);
            // The group evaluates unanswered questions on "_this". GetTimerObject runs this group
            // by path when time runs out.
            var evalUnanswered = new bwActEvalUnanswered("_this", eValueType.Reference);
            evalActGroup.AddAction(evalUnanswered);
            quiz.AddActionGroup(evalActGroup);

            if (this.ResultsMode == QuizResultsMode.CombinedResultsSlide) {
                foreach (var resultQuestionData in this.ResultsDataList) {
                    var slide = StoryFile.CurrentProject.GetSlide(resultQuestionData.ID) as IStorylineSlideBase;

                    if (slide != null) {
                        var result = slide.GetInteraction() as IResultsInteraction;

                        if (result != null) {
                            var q = result.GetQuiz();

                            if (q != null) {
                                // Each child quiz is referenced by its UniqueKey with the entry's
                                // Weight. Every reference copies this quiz's MustPass flag.
                                var quizRef = quiz.AddQuizRef(q.UniqueKey, resultQuestionData.Weight);
                                quizRef.MustPass = this.MustPass;
                            }
                        }
                    }
                }
            } else {
                foreach (var slide in this.QuestionSlides) {
                    // Slides the player service does not use are left out of the quiz.
                    if (playerService.UsesSlide(slide.Guid)) {
                        quiz.AddSlideRef(slide.GetAbsoluteKey(StoryFile.CurrentProject));
                    }
                }
            }

            if (this.ResetIncorrectQuestionsOnly) {
                playerService.Content.AddVariable(this.RetryModeFirstSlideJumpVariable, eVarType.boolean,
                    BridgeWaterValueHelper.GetBooleanString(false), true);
            }

            return quiz;
        }

        /// <summary>
        /// Slide id inside the project's message scene; the timer jumps there on expiry.
        /// </summary>
        public string TimerPromptSlideId {
            get => $"{TimerPromptSlideIdBase}_{UniqueKey}";
        }

        /// <summary>
        /// Returns null for untimed quizzes. The limit is converted to milliseconds, so a 5-minute
        /// TimeLimit gives 300000.
        /// </summary>
        public bwTimer GetTimerObject(Zaldaren.Player.IPlayerService playerService) {
            if (this.Timed) {
                var timer = new bwTimer(this.TimerName, (int) TimeLimit.TotalMilliseconds);
                var evtTimerComplete = new bwEvtTimerComplete();
                // On completion the actions run in order: evaluate the quiz, open the timer prompt
                // slide in the message window, then set the expired variable to true.
                evtTimerComplete.AddAction(new bwActExeActionGroup(
                    PlayerUtils.BuildPath("_player", this.UniqueKey, EvaluateQuizActionGroup)));
                evtTimerComplete.AddAction(new bwActGotoAndPlay(
                    PlayerUtils.BuildPath("_player", StoryFile.CurrentProject.MessageSceneName, TimerPromptSlideId),
                    eSlideMapLinkType.Player, "MessageWnd", eWndType.Message));
                evtTimerComplete.AddAction(new bwActAdjustVar(
                    PlayerUtils.BuildPath("_player", TimerExpiredVariable),
                    eVarOperator.assign, eValueType.Immediate, BridgeWaterValueHelper.GetBooleanString(true)));
                timer.AddTimerEvent(evtTimerComplete);
                return timer;
            }

            return null;
        }

        /// <summary>
        /// Declares the player variables this quiz needs. The timer pair is declared only when
        /// timed. A fixed QuizAdvanceModeWarningShown flag is declared on every call. Non-combined
        /// quizzes also declare a current-quiz string for each question.
        /// </summary>
        public void AddVariables(bwContent bwContent) {
            if (this.Timed) {
                bwContent.AddVariable(this.TimerExpiredVariable, eVarType.boolean,
                    BridgeWaterValueHelper.GetBooleanString(false), true);
                bwContent.AddVariable(this.TimerStoppedVariable, eVarType.boolean,
                    BridgeWaterValueHelper.GetBooleanString(false), true);
            }

            bwContent.AddVariable("QuizAdvanceModeWarningShown", eVarType.boolean,
                BridgeWaterValueHelper.GetBooleanString(false), true);

            if (this.ResultsMode != QuizResultsMode.CombinedResultsSlide) {
                foreach (var slide in this.QuestionSlides) {
                    var interaction = slide.GetInteraction();
                    if (interaction != null) {
                        bwContent.AddVariable(interaction.CurrentQuizVar, eVarType.str, string.Empty, true);
                    } else {
                        // A question bank declares its own current-quiz variable and one for each
                        // of its question slides that has an interaction.
                        if (slide is IQuestionBankSlide qbs) {
                            bwContent.AddVariable(qbs.CurrentQuizVar, eVarType.str, string.Empty, true);
                            foreach (var i in from q in qbs.GetQuestionSlides()
                                              select q.GetInteraction()
                                              into i
                                              where i != null
                                              select i) {
                                bwContent.AddVariable(i.CurrentQuizVar, eVarType.str, string.Empty, true);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Deserialization

        /// <summary>
        /// Maps legacy serialization entries onto the model. The base class is tried first, and
        /// each recognised key returns true so that later checks are skipped.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,
            StreamingContext context) {
            if (base.LegacySetObjectData(entry, c, context)) {
                return true;
            }

            // Legacy question ids are strings; each is parsed with new Guid and appended after the
            // existing list is cleared.
            if (Serialization.GetValue(entry, "questionids") is LegacyQuestionIDs questionIds) {
                this.ClearQuestionIDs();
                foreach (var value in questionIds) {
                    this.Model.QuestionIds.AppendChild(new GuidItemValue(new Guid(value)));
                }
                return true;
            }

            // The legacy list is written out as an XElement named "ResultsDataList" and becomes
            // the model's list. The cached wrapper is cleared so the ResultsDataList property
            // wraps the new model.
            if (Serialization.GetValue(entry, "resultsdatalist") is ResultQuestionDataList resultsDataList) {
                var model = new ResultQuestionDataListModel();
                model.InnerElement = resultsDataList.CreateXElement(Document.EmptyWriter.Empty, "ResultsDataList");
                ((QuizModel) this.Model).ResultsDataList = model;
                this.resultsdatalist = null;
                return true;
            }

            if (entry.GetSimpleValue("resultsmode", ((QuizModel) this.Model).ResultsMode)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "timed", Model.IsTimed)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "name", Model.Name)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "passingscore", Model.PassingScore)) {
                return true;
            }

            // upgraded to time span
            var l = 0;
            // The legacy integer is in minutes: 5 becomes a TimeSpan of 00:05:00. This entry does
            // not return true, so checking continues with "timeLimitTimeSpan".
            if (entry.GetInt32(c, "timelimit", ref l)) {
                ((QuizModel) this.Model).TimeLimit = new TimeSpan(0, l, 0);
            }

            if (entry.GetSimpleValue("timeLimitTimeSpan", Model.TimeLimit)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "showcorrectincorrectinreview", Model.ShowCorrectIncorrectInReview)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "reviewIncorrectQuestionsOnly", Model.ReviewIncorrectQuestionsOnly)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "resetIncorrectQuestionsOnly", Model.ResetIncorrectQuestionsOnly)) {
                return true;
            }

            if (entry.GetSimpleValue("timermode", Model.TimerMode)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "passpointsguid", Model.PassPointsGuid)) {
                return true;
            }

            // Combined Results
            if (entry.GetSimpleValue(c, "passpctguid", Model.PassPercentGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "scorepctguid", Model.ScorePercentGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "scorepointsguid", Model.ScorePointsGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "totalquizzesguid", Model.TotalQuizzesGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "passedquizzesguid", Model.PassedQuizzesGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "failedquizzesguid", Model.FailedQuizzesGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "passedguid", Model.PassedGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "resultslideguid", Model.ResultSlideGuid)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "mustpass", Model.MustPass)) {
                return true;
            }

            if (entry.GetSimpleValue(c, "onlyScoreViewedQuestions", Model.OnlyScoreViewedQuestions)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Serialization constructor; the data arrives through the base class and
        /// LegacySetObjectData.
        /// </summary>
        protected Quiz(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        #region Remove / Restore Quiz managament

        /// <summary>
        /// Runs inside one undo group that records the quiz collection. It removes this quiz from
        /// it, then removes the four score variables, plus the pass and count variables under
        /// CombinedResultsSlide. Each removal is recorded in removedvariables.
        /// </summary>
        public void RemoveQuiz() {
            using (var undoGroup = this.UndoManager.BeginUndoGrouping(CaptureResources.Resources.RemoveQuiz)) {
                // record actions
                undoGroup.Add(this.Quizzes);

                // Remove quiz
                this.Quizzes.Remove(this);

                this.removedvariables.Clear();

                // Remove variables
                this.RemoveVariable(this.Model.ScorePointsGuid);
                this.RemoveVariable(this.Model.ScorePercentGuid);
                this.RemoveVariable(this.Model.PassPointsGuid);
                this.RemoveVariable(this.Model.PassPercentGuid);

                if (FeatureExtensions.IsAvailable(Features.CombinedResultsSlide)) {
                    this.RemoveVariable(this.Model.PassedGuid);
                    this.RemoveVariable(this.Model.FailedQuizzesGuid);
                    this.RemoveVariable(this.Model.PassedQuizzesGuid);
                    this.RemoveVariable(this.Model.TotalQuizzesGuid);
                }
            }
        }

        /// <summary>
        /// A Guid with no variable is a no-op. Found variables are remembered before removal so
        /// they can be restored.
        /// </summary>
        private void RemoveVariable(Guid guid) {
            var variable = ProjectFile.Current.Variables.Find(guid);
            if (variable != null) {
                this.removedvariables.Add(variable);
                ProjectFile.Current.Variables.Remove(variable);
            }
        }

        /// <summary>
        /// Adds back every recorded variable that is not already in the project, then forgets them,
        /// so a second call does nothing.
        /// </summary>
        public void RestoreRemovedVariables() {
            foreach (var var in this.removedvariables) {
                this.AddVariable(var);
            }

            this.removedvariables.Clear();
        }

        private void AddVariable(IVariable v) {
            if (v != null && !ProjectFile.Current.Variables.Contains(v)) {
                ProjectFile.Current.Variables.Add(v);
            }
        }

        #endregion

        #region IObjectComboBoxItem Members

        /// <summary>
        /// Presents the quiz itself in object combo boxes, with no image or thumbnail. The setters
        /// ignore assigned values.
        /// </summary>
        object IObjectComboBoxItem.Object => this;

        Image IObjectComboBoxItem.Image {
            get => null;
            set { }
        }

        Guid IObjectComboBoxItem.ThumbnailId {
            get => Guid.Empty;
            set { }
        }

        bool IObjectComboBoxItem.CanSelect => true;

        string IObjectComboBoxItem.DisplayName => this.Name;

        string IObjectComboBoxItem.TypeName => CaptureResources.Resources.Quiz;

        #endregion

        // Ugh, we have to call base.AddHistory this way because it's protected.
        void IQuiz.AddHistory(string name) {
            base.AddHistory(name);
        }
    }
}
