using System.Drawing;
using System.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.UserSettings;

namespace Zaldaren.Design
{
    /// <summary>
    /// The open project (the current project file's) and what is current in it: the scene, the
    /// slide, the shape container being edited and the theme they are drawn with. The static
    /// members serve the program's code; Instance hands the same state on as an IProjectProvider.
    /// </summary>
    public sealed class ProjectProvider : IProjectProvider
    {
        private static IScene currentScene;
        private static ISlide currentSlide;
        private static IShapeContainer currentShapeContainer;

        private ProjectProvider()
        {
        }

        public static IProjectProvider Instance { get; } = new ProjectProvider();

        public static IProjectDefaultsProvider ProjectDefaultsProvider { get; } = new DefaultProjectDefaultsProvider();

        /// <summary>
        /// The project of the current project file; null when none is open.
        /// </summary>
        public static IProject Current => ProjectFile.Current?.Project as IProject;

        public static IProject Project => Current;

        public static IScene CurrentScene
        {
            get => Current == null ? null : currentScene;
            set
            {
                if (Current != null) Current.Scene = value;
                if (ReferenceEquals(currentScene, value)) return;
                currentScene = value;
                ProjectFile.NotifyCurrentSceneChanged();
            }
        }

        public static ISlide CurrentSlide
        {
            get => Current == null ? null : currentSlide;
            set
            {
                if (ReferenceEquals(currentSlide, value)) return;
                currentSlide = value;
                currentShapeContainer = null;
                ProjectFile.NotifyCurrentSlideChanged();
            }
        }

        /// <summary>
        /// An embedded slide being edited (such as a 360° image's), else null.
        /// </summary>
        public static ISlide CurrentEmbeddedSlide { get; set; }

        /// <summary>
        /// The container whose shapes are edited: a shape's state, a master or layout, or by default
        /// the current slide.
        /// </summary>
        public static IShapeContainer CurrentShapeContainer
        {
            get => currentShapeContainer ?? CurrentSlide;
            set => currentShapeContainer = value;
        }

        public static IShapeState CurrentShapeState => currentShapeContainer as IShapeState;

        /// <summary>
        /// The slide (or master or layout) being edited.
        /// </summary>
        public static ISlideBase CurrentSlideBase => currentShapeContainer as ISlideBase ?? CurrentSlide;

        public static IThemeColors CurrentThemeColors => CurrentSlideBase?.ThemeColors;

        public static IThemeFonts CurrentThemeFonts => CurrentSlideBase?.ThemeFonts;

        public static ThemeColorScheme CurrentThemeColorScheme => CurrentSlideBase?.ColorScheme ?? default;

        public static ITextStyles CurrentTextStyles => CurrentSlideBase?.TextStyles;

        public static ITextStyles CurrentNotesTextStyles => CurrentSlideBase?.NotesTextStyles;

        public static DrawingTheme DrawingTheme => CurrentSlideBase?.DrawingTheme;

        public static Size DefaultHighDefinitionProjectSize => AuthoringSettings.DefaultHighDefinitionProjectSize;

        /// <summary>
        /// The preset sizes, in the order of <see cref="Zaldaren.Windows.Forms.ProjectSize.DefaultProjectSize"/>.
        /// </summary>
        public static System.Collections.Generic.IList<Size> DefaultProjectSizes { get; } = new[]
        {
            AuthoringSettings.DefaultHighDefinitionProjectSize, AuthoringSettings.Default16By9ProjectSize,
            AuthoringSettings.DefaultPortraitProjectSize, AuthoringSettings.Default4By3ProjectSize
        };

        public static Size DefaultProjectSizeToSize(Zaldaren.Windows.Forms.ProjectSize.DefaultProjectSize size) => DefaultProjectSizes[(int)size];

        /// <summary>
        /// The largest story size: 2047 pixels a side, as the story size dialog allows.
        /// </summary>
        public static Size MaxProjectSize { get; } = new Size(2047, 2047);

        public static bool TryGetCurrentAssets(out IAssets assets)
        {
            assets = Current?.Assets;
            return assets != null;
        }

        /// <summary>
        /// Whether the slide's selected shapes can go to the clipboard: there is a selection and
        /// every shape in it can be copied.
        /// </summary>
        public static bool CanCopySelectedShapes(ISlideBase slide)
        {
            var selected = slide?.SelectedShapes;
            return selected != null && selected.Count > 0 && selected.All(shape => shape.CanCopy);
        }

        IProject IProjectProvider.Project => Current;

        ISlide IProjectProvider.CurrentSlide => CurrentSlide;

        ISlideBase IProjectProvider.CurrentSlideBase => CurrentSlideBase;

        ISlide IProjectProvider.CurrentEmbeddedSlide
        {
            get => CurrentEmbeddedSlide;
            set => CurrentEmbeddedSlide = value;
        }

        IScene IProjectProvider.CurrentScene => CurrentScene;

        IThemeColors IProjectProvider.CurrentThemeColors => CurrentThemeColors;

        ThemeColorScheme IProjectProvider.CurrentThemeColorScheme => CurrentThemeColorScheme;

        IThemeFonts IProjectProvider.CurrentThemeFonts => CurrentThemeFonts;
    }
}
