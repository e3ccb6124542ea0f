/*
 * Developer-only command that asks for a destination folder and exports each theme in
 * ThemesProvider.Current.List there as Name.athm. Per theme it opens the package, loads all assets
 * with Fixup set, loads every master's layouts, then saves with Fixup set again. The private
 * static helpers make targeted edits to themes, mostly to the Feedback and Content masters.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Properties;
using Zaldaren.Utility;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonUpdateThemesCommand : BaseCommand
    {
        public override string Text =>  "Update and Export Themes (Dev)";

        public override string ToolTipTitle { get; }

        protected override void OnExecute(params object[] values)
        {
            // Browsing starts at the user's Desktop. BrowseForFolder updates currentFolder through
            // ref, and a cancel returns before any theme is touched.
            var currentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            if (!FolderSelectDialog.BrowseForFolder(null, ref currentFolder, Zaldaren.Resources.Properties.Resources.BrowseForFolder))
                return;

            foreach (var theme in ThemesProvider.Current.List)
            {
                ITheme newTheme;
                // Fixup is true only while assets are read from the package, which is disposed
                // when the using block ends.
                using (var package = theme.OpenThemePackage())
                {                   
                    theme.Fixup = true;
                    theme.Assets.OpenAllAssets(package);
                    theme.Fixup = false;
                }

                // newTheme refers to the same object as theme, so everything below changes the
                // loaded theme itself.
                newTheme = theme;


                foreach (var masterSlide in newTheme.MasterSlides)
                {
                    // This runs before SaveToFile, so the layouts are loaded when the theme is
                    // written.
                    masterSlide.LoadLayouts();                  
                }

                newTheme.Fixup = true;
                // A theme named Accessible is written to Accessible.athm in the chosen folder.
                // Themes with the same name target the same path.
                newTheme.SaveToFile(Path.Combine(currentFolder, newTheme.Name + ".athm"));                
                newTheme.Fixup = false;
            }
        }

        /// <summary>
        /// Acts only on a theme named exactly Accessible and locks the aspect ratio of every
        /// OvalShape in any layout of its Feedback master. ToArray()[0] throws
        /// IndexOutOfRangeException if there is no Feedback master.
        /// </summary>
        private static void AccessibleFeedbackOvalLockAspectRatio(ITheme newTheme)
        {
            if (newTheme.Name == "Accessible")
            {
                var foundShapes = newTheme.MasterSlides
                    .Where(slide => slide.Role == "Feedback").ToArray()[0]
                    .Layouts
                    .SelectMany(layout => layout.Shapes)
                    .OfType<OvalShape>();

                foreach (var ovalShape in foundShapes)
                {
                    ovalShape.LockAspectRatio = true;
                }
            }
        }

        /// <summary>
        /// For the Accessible theme, makes the Feedback master's fill solid and resets the
        /// appearance of its Review layout.
        /// </summary>
        private static void AccessibleFeedbackBackgroundColor(ITheme newTheme)
        {
            if (newTheme.Name == "Accessible")
            {
                // Feedback/Review
                var feedbackMasterSlide = newTheme.MasterSlides.Where(slide => slide.Role == "Feedback").ToArray()[0];
                feedbackMasterSlide.Appearance.FillType = FillType.Solid;
                var reviewLayout = feedbackMasterSlide.Layouts.Find(layout => layout.Role == "Review");
                reviewLayout.ResetAppearance();
            }
        }

        /// <summary>
        /// Sets the default font size of the Feedback master's title placeholder to 14. If there is
        /// no title placeholder, FirstOrDefault returns null and ?. leaves the theme unchanged.
        /// </summary>
        private static void AccessibleFeedbackTitleFontSize(ITheme newTheme)
        {
            if (newTheme.Name == "Accessible")
            {
                // Feedback/Title placeholder
                var foundShape = newTheme.MasterSlides
                    .Where(slide => slide.Role == "Feedback").ToArray()[0]
                    .Shapes
                    .OfType<IPlaceholderShape>()
                    .FirstOrDefault(placeholder => placeholder.PlaceholderType == PlaceholderType.Title);

                foundShape?.Defaults.SetDefaultFontSize(14); 
            }
        }

        /// <summary>
        /// Gives every shape placed directly on the Feedback master the Dark color scheme override;
        /// shapes in its layouts are not visited.
        /// </summary>
        private static void AccessibleSetColorSchemeOverride(ITheme newTheme)
        {
            if (newTheme.Name == "Accessible")
            {
                var shapes = newTheme.MasterSlides
                    .Where(slide => slide.Role == "Feedback").ToArray()[0]
                    .Shapes;

                foreach (var shape in shapes)
                {
                    shape.Appearance.ColorSchemeOverride = ThemeColorScheme.Dark;
                }
            }
        }

        /// <summary>
        /// Applies to any theme. First() throws InvalidOperationException when no Feedback master
        /// exists, while a missing Correct layout just returns. Each placeholder loses its text,
        /// appearance and default text style, and its Defaults are also reset when it implements
        /// IPlaceholder.
        /// </summary>
        private static void ModernCorrectLayoutPlaceHolderTextBugFixes(ITheme newTheme)
        {
            // Eliminate unnecessary text in Feedback/Correct Layout
            var layout = newTheme.MasterSlides
                .Where(slide => slide.Role == "Feedback").First()
                .Layouts.FirstOrDefault(layout => layout.Role == "Correct");

            if (layout == null)
                return;

            var placeholders = layout.Shapes.OfType<IPlaceholderShape>();

            foreach (var placeholder in placeholders)
            {
                placeholder.Text = string.Empty;
                placeholder.Appearance.Reset();
                placeholder.Appearance.DefaultTextStyle = null;

                (placeholder as IPlaceholder)?.Defaults.Reset();
            }
        }

        /// <summary>
        /// Marks every non-placeholder shape placed directly on each Content master as not
        /// accessible. Placeholders and layout shapes keep their setting.
        /// </summary>
        private static void HideSlideMasterBackgroundShapesFromScreenReader(ITheme theme)
        {
           var s = theme.MasterSlides.Where(slide => slide.Role == "Content");
           foreach (var content in s )
           {
               foreach (var shape in content.Shapes.Where(shape => !(shape is IPlaceholder))) 
               {
                  shape.IsAccessible = false;
               }  
           }
        }

        /// <summary>
        /// Shapes are matched by exact name against the seven listed names, in every layout and
        /// across all states and layers of each master. Any other name is left unchanged.
        /// </summary>
        private static void UpdateFeedbackLayerIsAccessible(ITheme newTheme)
        {
            void UpdateIsAccessible(IShape shape)
            {
                if (shape.Name == "Rectangle 4" || shape.Name == "Oval 1" || shape.Name == "Freeform 4" 
                    || shape.Name == "x icon 1" || shape.Name == "Freeform 1" || shape.Name == "Rectangle 3"
                    || shape.Name == "Line 5")
                {
                    shape.IsAccessible = false;
                }
            }

            foreach (var masterSlide in newTheme.MasterSlides)
            {
                foreach (var layout in masterSlide.Layouts)
                {
                    foreach (var shape in layout.Shapes)
                        UpdateIsAccessible(shape);
                }

                foreach (var shape in masterSlide.GetAllShapesAcrossStatesAndLayers())
                    UpdateIsAccessible(shape);
            }
        }

        /// <summary>
        /// Lowers the default font size of placeholders whose text is shrunk by their shape from 18
        /// to 16.5. Sizes equal to 18 within FloatingPointHelper's tolerance change, so 20 stays
        /// 20.
        /// </summary>
        private static void UpdateShrunkenTitlePlaceholders(ITheme newTheme)
        {
            foreach (var masterSlide in newTheme.MasterSlides)
            {
                foreach (var foundShape in masterSlide.GetAllShapesAcrossStatesAndLayers().OfType<IPlaceholderShape>())
                {
                    if (foundShape.TextIsShrunkByShape &&
                        FloatingPointHelper.Equal(foundShape.Defaults.GetDefaultFontSize(),18f))
                    {
                        foundShape.Defaults.SetDefaultFontSize(16.5f);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            // Visible and enabled only in developer builds.
            this.Visible = this.Enabled = BuildConfiguration.IsDeveloper;
        }
    }
}
