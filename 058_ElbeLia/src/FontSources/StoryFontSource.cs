using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Drawing.Theme;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Slides;
using Zaldaren.Text;
using Zaldaren.Undo;
using System.Collections.Generic;

namespace ElbeLia.FontSources
{
    /// <summary>
    /// Gathers all fonts used in a Storyline 360 story (slides, masters, notes, themes, etc.)
    /// and provides mechanisms to replace one font with another across the entire story.
    /// </summary>
    public sealed class StoryFontSource : IFontSource
    {
        private readonly IProject project;
        private readonly IUndoManager undoManager;

        /// <summary>
        /// Initializes a new instance of StoryFontSource.
        /// </summary>
        /// <param name="project">The project containing fonts.</param>
        /// <param name="undoManager">Undo manager for tracking changes.</param>
        public StoryFontSource(IProject project, IUndoManager undoManager)
        {
            this.project = project;
            this.undoManager = undoManager;
        }

        /// <summary>
        /// Retrieves all distinct font faces used anywhere in the story.
        /// </summary>
        public IEnumerable<string> GetFontFaces()
        {
            // Faces are merged case-insensitively, so "Arial" and "arial" from different sources
            // appear once; blank names are dropped.
            return GetFontSources()
                .SelectMany(source => source.GetFontFaces())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Distinct(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Replaces a specific font face across the entire story.
        /// Each source is responsible for mapping the fonts that it is being whitelisted.
        /// </summary>
        public void ReplaceFont(string oldFontName, string newFontName)
        {
            // One outer group wraps every source's own group, so the whole course-wide replace
            // undoes as a single step.
            using (undoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
            {
                foreach (IFontSource fontSource in GetFontSources())
                {
                    fontSource.ReplaceFont(oldFontName, newFontName);
                }
            }
        }

        /// <summary>
        /// Creates a collection of all font sources that could potentially contain fonts.
        /// </summary>
        private IEnumerable<IFontSource> GetFontSources()
        {
            // Materialised once because the slide list is enumerated twice, for shapes and for
            // notes.
            var allSlides = GetAllSlides(project).ToList();


            // Every shape on every state and layer gets its own source, chosen by shape type in
            // GetFontSource.
            var slideSources = allSlides.SelectMany(
                slide => slide
                    .GetAllShapesAcrossStatesAndLayers()
                    .Select(shape => GetFontSource(slide, shape)));

            IEnumerable<SlideNotesFontSource> slideNotesFontSources = allSlides
                .Select(slide => new SlideNotesFontSource(
                    slide,
                    undoManager,
                    new DocumentStateHelperWrapper()));

            // Only masters whose role is "Content" contribute text styles; other master roles are
            // not scanned here.
            IEnumerable<TextStylesFontSource> contentMasterSlideTextStyleFontSource = project.DefaultTheme.MasterSlides
                .Where(masterSlide => masterSlide.Role == "Content")
                .Select(masterSlide => new TextStylesFontSource(masterSlide.TextStyles));

            // Union removes duplicate source objects by equality; each source here is newly
            // created, so for these types it filters nothing unless they define their own
            // equality.
            return slideSources
                .Union(GetThemeFontSources())
                .Union(slideNotesFontSources)
                .Union(contentMasterSlideTextStyleFontSource)
                .Union([new PlayerDataFontSource(project.PlayerData, undoManager)]);
        }

        private IEnumerable<ThemeFontsSource> GetThemeFontSources()
        {
            return project.DefaultTheme.MasterSlides
                .Select(slide => slide.Fonts)
                .Distinct()
                .Select(fonts => new ThemeFontsSource(
                   fonts,
                   ThemesProvider.Current,
                   new ThemeFontsService(ThemesProvider.Current),
                   undoManager,
                   GetMasterSlidesForThemeFonts));
        }

        private IEnumerable<IMasterSlide> GetMasterSlidesForThemeFonts(IThemeFonts arg)
        {
            return project.DefaultTheme.MasterSlides
                .OfType<IMasterSlide>()
                .Where(slide => slide.Role != "Feedback"
                                && slide.Fonts.Equals(arg));
        }

        /// <summary>
        /// Gathers all slides of the scenes, including master slides and layouts.
        /// </summary>
        private static IEnumerable<ISlide> GetAllSlides(IProject story)
        {
            // Scene slides plus each master and its layouts; Union drops a slide reached through
            // more than one path.
            return story.GetAllScenes().SelectMany(scene => scene.Slides)
                .Union(story.DefaultTheme.MasterSlides
                    .SelectMany(masterSlide => new IMasterSlide[] { masterSlide }.Union(masterSlide.Layouts.OfType<ISlide>())));
        }

        /// <summary>
        /// Creates the appropriate font source wrapper for a shape type, including whitelisted fonts.
        /// </summary>
        private IFontSource GetFontSource(ISlide slide, IShape shape)
        {
            // Recomputed for every shape; the result depends only on the slide.
            var whitelistedFontFaces = CalculateWhitelistedFontFaces(slide);

            return shape switch
            {
                IMarkerShape marker => new MarkerShapeFontSource(
                    marker, undoManager, new DocumentStateHelperWrapper(), whitelistedFontFaces),
                ITableShape table => new TableShapeFontSource(
                    table, undoManager, new DocumentStateHelperWrapper(), whitelistedFontFaces),
                _ => new ShapeFontSource(
                    shape, undoManager, new DocumentStateHelperWrapper(), whitelistedFontFaces)
            };
        }

        /// <summary>
        /// Defines which fonts are whitelisted for a slide from a cloned library template.
        /// </summary>
        private static IEnumerable<string> CalculateWhitelistedFontFaces(ISlide slide)
        {
            // Empty unless the slide was created from a content library template, in which case
            // the listed faces are passed to each shape source as whitelisted.
            IEnumerable<string> whitelistedFontFaces = [];

            if (!string.IsNullOrEmpty((slide as IStorylineSlideBase)?.ContentLibraryTemplateId))
            {
                whitelistedFontFaces =
                [
                    "Ben's Handwriting",
                    "Edwardian Script ITC",
                    "Kunstler Script",
                    "Muli",
                    "Parchment"
                ];
            }

            return whitelistedFontFaces;
        }
    }
}
