/*
 * Loads a quiz project file and copies its question bank slides into the given scene of the
 * current story, resizing the story to the quiz's size first when asked. Selections in slideInfo
 * decide which question slides are copied. Question banks marked Randomize are recreated as new
 * banks in the story's quiz manager; the rest are pasted straight into the scene. The result slide
 * is pasted last, and its quiz results interaction is replaced by a new ResultsInteraction whose
 * quiz takes over the imported quiz's guids and settings. ProjectFile.ProjectRules and
 * ProjectFile.Current are global state that is changed during the import and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Import.StoryLine;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using ElbeLia.Properties;

namespace ElbeLia.Import.Quizmaker
{
    public class StorylineContentCreator : IStorylineContentCreator
    {
        /// <summary>
        /// A null story is ignored. Slides are resized only when the sizes differ, using Scale
        /// mode, a BottomCenter anchor and no resize calculators.
        /// </summary>
        private void ResizeStory(ElbeLia.Story story, System.Drawing.Size newSize)
        {
            if (story == null)
                return;

            if (story.Size != newSize)
            {
                story.ResizeSlides(newSize, newSize, true, Array.Empty<IResizeCalculator>(), System.Drawing.Rectangle.Empty, ResizeMode.Scale, ResizeFillAnchor.BottomCenter);
            }
        }

        public void CreateStorylineContent(string projectFile, IScene scene, IImportViewData slideInfo, bool resize)
        {
            // create list of guids to include based on selections here
            List<Guid> includeGuids = new List<Guid>();

            // When slideInfo is non-null, only question slides whose Guid was selected are copied.
            // When it is null, every question bank slide is copied.
            bool includeAll = slideInfo != null;
            if (includeAll)
            {
                foreach (IImportItem group in slideInfo.Items)
                {
                    foreach (IImportItem slide in group.Children)
                    {
                        if (slide.Selected)
                        {
                            // Collects the Guids of selected children across all groups.
                            includeGuids.Add(slide.Guid);
                        }
                    }
                }
            }

            var storyline = StoryFile.CurrentProject;
            // Saved here so that finally can put the global rules back after the temporary quiz
            // rules are used.
            var oldRules = ProjectFile.ProjectRules;
            
            var projectFileToImport = new QuizFile();
            try
            {
                //Allow import of non-Zaldaren objects
                ProjectFile.ProjectRules = new QuizmakerProjectRules();
                // The loaded quiz file is disposed in finally whether or not the import succeeds.
                projectFileToImport.SuspendEvents();
                // Any exception from loading or pasting is rethrown by the catch, so a failed
                // import is reported to the caller.
                projectFileToImport.LoadFromFile(projectFile);

                var quizProject = projectFileToImport.Project;

                if (resize)
                {
                    // The story is resized before any pasting, so the slides are pasted into a
                    // story that already has the quiz's size.
                    this.ResizeStory(storyline,quizProject.Size);
                }
                var importer = new ImportStoryLineProject(true, false);

                // Count questions so we can set up explicit progress updates
                var questionBankSlidesAll = quizProject.Scenes.AsReadOnly()[0].Slides.AsReadOnly().OfType<IQuestionBankSlide>();
                // Progress maximum is the number of question bank slides in the quiz's first
                // scene. Only that first scene is read.
                importer.SetMaxProgress(questionBankSlidesAll.Count());

                var myScene = quizProject.Scenes.AsReadOnly()[0].Slides.AsReadOnly();

                foreach (var slide in myScene)
                {
                    // Slides in the first scene that are not question bank slides are skipped.
                    if (slide is IQuestionBankSlide s)
                    {
                        var questionbank = s.GetQuestionBankScene();
                        var items = new List<ISlide>();
                        // A slide with no question bank scene produces an empty list and is
                        // skipped below.
                        if (questionbank != null)
                        {
                            foreach (var slide2 in questionbank.Slides)
                            {
                                if (!includeAll || includeGuids.Contains(slide2.Guid))
                                {
                                    items.Add(slide2);
                                }
                            }
                        }

                        if (items.Count > 0)
                        {
                            if (s.Randomize)
                            {
                                var newQb = exSceneFactory.CreateQuestionBankScene();

                                // The name is copied only when the source bank has one; otherwise
                                // the new bank keeps its default name.
                                if (!questionbank.NameIsEmpty)
                                {
                                    newQb.Name = questionbank.Name;
                                }

                                storyline.QuizManager.QuestionBanks.Add(newQb);

                                // The selected slides go into the new bank rather than into the
                                // scene.
                                importer.PasteSlidesToScene((scene as IScene).ProjectFile, items.ToArray(), newQb, null);

                                // Built on scene.Slides, this slide refers to the new bank by
                                // QuestionBankID and copies the source slide's IncludeCount.
                                var newSlide = new ElbeLia.Quiz.QuestionBankSlide(scene.Slides)
                                {
                                    QuestionBankID = newQb.Guid,
                                    Name = string.Format(ElbeLia.Properties.Resources.DrawFromXQuestionBank, newQb.Name),
                                    IncludeCount = s.IncludeCount,
                                };
                            }
                            else
                            {
                                // Without Randomize, the selected slides are pasted directly into
                                // the target scene as ordinary slides.
                                importer.PasteSlidesToScene(scene.ProjectFile, items.ToArray(), scene, null);
                            }
                        }
                    }
                }

                ImportResultSlide(quizProject as Story, scene, importer);

            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                // Runs after both success and failure. It restores the rules, makes the story's
                // file current again, disposes the loaded quiz file and reports progress complete.
                ProjectFile.ProjectRules = oldRules;
                ProjectFile.Current = storyline.StoryFile;
                projectFileToImport.Dispose();
                ProjectFile.NotifyProgress(true, null);
            }
        }

        /// <summary>
        /// Imports the result slide which is always the last slide in the quiz using the
        /// importer param.
        /// </summary>
        /// <param name="quizProject"></param>
        /// <param name="scene"></param>
        /// <param name="importer"></param>
        private void ImportResultSlide(Story quizProject, IScene scene, ImportStoryLineProject importer)
        {
            // When ShowResult is false, no result slide is imported.
            if (!quizProject.QuizManager.ShowResult)
            {
                return;
            }

            var resultSlide = quizProject.QuizManager.GetQMResultSlide();

            // The pasted result slide lands at the end of the scene, so the next lines take the
            // scene's last slide as that pasted slide.
            importer.PasteSlidesToScene(scene.ProjectFile, new[] { resultSlide }, scene, null);

            var myScene = scene.Slides.AsReadOnly();

            var slide = myScene[myScene.Count - 1] as IStorylineSlideBase;
            var resultsInteraction = slide.GetInteraction() as IQuizmakerResultsInteraction;

            var project = (scene as IClipboardProjectDataProvider).Project as Story;
            var allQuizzes = project.QuizManager.GetAllQuizzes();
            // currentQuiz is the last quiz in the story's quiz manager after the paste.
            var currentQuiz = allQuizzes[allQuizzes.Count - 1] as IQuizmakerQuiz;

            if (resultsInteraction != null)
            {

                // The new interaction is placed where the old one was. newQuiz is then read as the
                // last quiz after this creation.
                var resultsIxn = ShapeFactory.Create<ResultsInteraction>(slide);

                resultsIxn.Location = ((IShape)resultsInteraction).Location;
                resultsIxn.Source = Zaldaren.Enums.ResultsInteractionSource.QuizmakerImport;
                resultsIxn.ReportResultSlideInsertion();

                // We don't need the interaction from the question file as we recreated it with the
                // above code. So update the quizmaker quiz guids to match the newly created quiz
                // in the results slide.
                var allNewQuizzes = project.QuizManager.GetAllQuizzes();
                var newQuiz = allNewQuizzes[allNewQuizzes.Count - 1];

                // newQuiz's five guids are captured before the swap, because the first UpdateGuids
                // calls replace them.
                var passPctGuid = newQuiz.PassPctGuid;
                var passPointsGuid = newQuiz.PassPointsGuid;
                var passedGuid = newQuiz.PassedGuid;
                var scorePctGuid = newQuiz.ScorePctGuid;
                var scorePointsGuid = newQuiz.ScorePointsGuid;

                // swap quiz guids 

                newQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(newQuiz.PassPctGuid, currentQuiz.PassPctGuid));
                newQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(newQuiz.PassPointsGuid, currentQuiz.PassPointsGuid));
                newQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(newQuiz.PassedGuid, currentQuiz.PassedGuid));
                newQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(newQuiz.ScorePctGuid, currentQuiz.ScorePctGuid));
                newQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(newQuiz.ScorePointsGuid, currentQuiz.ScorePointsGuid));

                // currentQuiz receives newQuiz's original guids, so the two quizzes end up with
                // each other's five guids.
                currentQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(currentQuiz.PassPctGuid, passPctGuid));
                currentQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(currentQuiz.PassPointsGuid, passPointsGuid));
                currentQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(currentQuiz.PassedGuid, passedGuid));
                currentQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(currentQuiz.ScorePctGuid, scorePctGuid));
                currentQuiz.UpdateGuids(new Zaldaren.Collections.GuidChangedEventArgs(currentQuiz.ScorePointsGuid, scorePointsGuid));

                // set quiz params
                // copy existing quiz interaction settings from the results slide into the newly created quiz.
                newQuiz.PassingScore = currentQuiz.PassingScore;
                newQuiz.MustPass = currentQuiz.MustPass;
                newQuiz.ShowCorrectIncorrectInReview = currentQuiz.ShowCorrectIncorrectInReviewPassed;
                newQuiz.Timed = currentQuiz.Timed;
                newQuiz.TimerMode = currentQuiz.TimerMode;
                newQuiz.TimeLimit = currentQuiz.TimeLimit;

                // remove the quiz created from the quiz file import
                currentQuiz.RemoveQuiz();

                // After the old quiz is removed, its results interaction is also taken off the
                // slide, leaving only the new one.
                slide.Shapes.Remove(resultsInteraction);
            }
        }
    }
}
