/*
 * Opens a 4:3 and a 16:9 story file side by side under project rules supplied by the derived
 * class. For each aspect ratio it exposes the slides, font faces, feature manifest and slide
 * thumbnails read from that file. The constructor swaps the global ProjectFile.ProjectRules, makes
 * the 4:3 file the current project file, and loads both files with events, undo registration and
 * timeline updates suspended. Dispose reverses those steps and restores the saved rules, so an
 * instance must be disposed to return the global project state. A file that fails to load is
 * stored as null, and the slide getters turn that into InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Packaging.Templates.Model
{
    internal abstract class MultipleAspectRatioTemplateProjectBase : IMultipleAspectRatioTemplateProject
    {
        /// <summary>
        /// Global rules saved before the constructor replaces them; Dispose writes them back after
        /// both files are closed.
        /// </summary>
        private readonly Zaldaren.Design.IProjectRules originalProjectRules;
        private readonly StoryFile fourThreeStoryFile;
        private readonly StoryFile sixteenNineStoryFile;

        protected MultipleAspectRatioTemplateProjectBase(string fourThreeStoryFilePath, string sixteenNineStoryFilePath, Zaldaren.Design.IProjectRules projectRules)
        {
            originalProjectRules = Zaldaren.Design.ProjectFile.ProjectRules;
            // Must come before the opens, because OpenStoryFileFromPath creates each file through
            // the now-current ProjectFile.ProjectRules.
            Zaldaren.Design.ProjectFile.ProjectRules = projectRules;

            // Only the 4:3 file becomes ProjectFile.Current; the 16:9 file is opened without
            // changing it.
            fourThreeStoryFile = OpenStoryFileFromPath(fourThreeStoryFilePath, true);
            sixteenNineStoryFile = OpenStoryFileFromPath(sixteenNineStoryFilePath, false);
        }

        public void Dispose()
        {
            if (fourThreeStoryFile != null)
            {
                // Reverses the suspensions made in OpenStoryFileFromPath before the file is closed
                // and disposed; a field left null by a failed load is skipped.
                fourThreeStoryFile.ResumeEvents();
                fourThreeStoryFile.UndoManager.EnableUndoRegistration();
                fourThreeStoryFile.Close();
                fourThreeStoryFile.Dispose();
            }

            if (sixteenNineStoryFile != null)
            {
                sixteenNineStoryFile.ResumeEvents();
                sixteenNineStoryFile.UndoManager.EnableUndoRegistration();
                sixteenNineStoryFile.Close();
                sixteenNineStoryFile.Dispose();
            }

            Zaldaren.Design.ProjectFile.ProjectRules = originalProjectRules;
            // Clears the current project file that the constructor set to the 4:3 file.
            Zaldaren.Design.ProjectFile.Current = null;
            Zaldaren.Design.ProjectFile.TimelineService.ResumeUpdate(false);
        }

        public IList<ITemplateSlide> GetFourThreeSlides()
        {
            if (fourThreeStoryFile == null)
            {
                throw new InvalidOperationException("Unable to open 4:3 project");
            }

            return GetTemplateSlidesFromStory(fourThreeStoryFile);
        }

        public IList<ITemplateSlide> GetSixteenNineSlides()
        {
            if (sixteenNineStoryFile == null)
            {
                throw new InvalidOperationException("Unable to open 16:9 project");
            }

            return GetTemplateSlidesFromStory(sixteenNineStoryFile);
        }

        public IEnumerable<string> GetFourThreeFontFaces()
        {
            return new FontSources.StoryFontSource(fourThreeStoryFile.Story, fourThreeStoryFile.UndoManager).GetFontFaces();
        }

        public IEnumerable<string> GetSixteenNineFontFaces()
        {
            return new FontSources.StoryFontSource(sixteenNineStoryFile.Story, sixteenNineStoryFile.UndoManager).GetFontFaces();
        }

        public IEnumerable<string> GetFourThreeFeatureManifest()
        {
            return Zaldaren.Design.MissingFeaturesHelper.GetFeatureManifest(fourThreeStoryFile.Package);
        }

        public IEnumerable<string> GetSixteenNineFeatureManifest()
        {
            return Zaldaren.Design.MissingFeaturesHelper.GetFeatureManifest(sixteenNineStoryFile.Package);
        }

        public IList<Image> GetFourThreeThumbnails()
        {
            // Yields one entry per slide in slide order, and a slide with no thumbnail yields a
            // null entry. Goes through GetFourThreeSlides, so a failed open throws
            // InvalidOperationException.
            return GetFourThreeSlides().Select(slide => slide.GetThumbnail()?.Image).ToList();
        }

        public IList<Image> GetSixteenNineThumbnails()
        {
            return GetSixteenNineSlides().Select(slide => slide.GetThumbnail()?.Image).ToList();
        }

        private static StoryFile OpenStoryFileFromPath(string storyFilePath, bool makeCurrentProjectFile)
        {
            // The cast throws InvalidCastException if the active rules create a project file that
            // is not a StoryFile.
            var storyFile = (StoryFile)Zaldaren.Design.ProjectFile.ProjectRules.CreateProjectFile();

            if (makeCurrentProjectFile)
            {
                Zaldaren.Design.ProjectFile.Current = storyFile;
            }

            storyFile.SuspendEvents();
            storyFile.UndoManager.DisableUndoRegistration();
            Zaldaren.Design.ProjectFile.TimelineService.SuspendUpdate();

            // Any result other than Success yields null, which the constructor stores in the
            // field.
            if (storyFile.LoadFromFile(storyFilePath, true, false) != Zaldaren.Design.OpenResult.Success)
            {
                return null;
            }

            return storyFile;
        }

        private static IList<ITemplateSlide> GetTemplateSlidesFromStory(StoryFile storyFile)
        {
            // Slides from every scene and from every question bank of the quiz manager are
            // filtered to ISlide. Both sequences are handed to TemplateSlides with a new
            // TemplateSlideFactory, and the result is materialized as a list.
            var scenesAndSlides = storyFile.Story.Scenes.SelectMany(scene => scene.Slides.OfType<Zaldaren.Design.ISlide>());
            var questionBanksAndSlides = storyFile.Story.QuizManager.QuestionBanks.SelectMany(scene => scene.Slides.OfType<Zaldaren.Design.ISlide>());
            return new TemplateSlides(scenesAndSlides, questionBanksAndSlides, new TemplateSlideFactory()).ToList();
        }
    }
}
