/*
 * Exposes the four font names of one theme-font set, and replaces a name by moving the master
 * slides that use the set onto another set. ReplaceFont clones the set and substitutes each slot
 * that matches the old name, ignoring case. It then reuses an existing set from IThemes with the
 * same four names, or creates one through IThemeFontsService. Finally it assigns that set to each
 * master slide the injected delegate returns. The original set is not modified here.
 */
using Diagnostics = Zaldaren.Diagnostics;
using Zaldaren.Design;
using Zaldaren.Drawing.Theme;
using Zaldaren.Undo;
using System.Linq;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace ElbeLia.FontSources
{
    internal sealed class ThemeFontsSource : IFontSource
    {
        private readonly IThemeFonts themeFonts;
        private readonly IThemes themes;
        private readonly IThemeFontsService themeFontsService;
        private readonly IUndoManager undoManager;
        /// <summary>
        /// Supplies the master slides that currently use a given set; it is called with the
        /// original themeFonts, not the replacement.
        /// </summary>
        private readonly Func<IThemeFonts, IEnumerable<IMasterSlide>> getMasterSlidesForThemeFonts;

        public ThemeFontsSource(
            IThemeFonts themeFonts,
            IThemes themes,
            IThemeFontsService themeFontsService,
            IUndoManager undoManager,
            Func<IThemeFonts, IEnumerable<IMasterSlide>> getMasterSlidesForThemeFonts)
        {
            this.themeFonts = themeFonts;
            this.themes = themes;
            this.themeFontsService = themeFontsService;
            this.undoManager = undoManager;
            this.getMasterSlidesForThemeFonts = getMasterSlidesForThemeFonts;
        }

        public IEnumerable<string> GetFontFaces()
        {
            // The four names are returned as they are, possibly repeated or blank; StoryFontSource
            // filters blanks and removes duplicates.
            string[] fontNames =
            [
                themeFonts.MajorFontName,
                themeFonts.MinorFontName,
                themeFonts.AsianMajorFontName,
                themeFonts.AsianMinorFontName
            ];

            if (Diagnostics.Loggers.CheckMissingFonts.IsEnabled(LogLevel.Information))
            {

                Diagnostics.Loggers.CheckMissingFonts.LogInformation(
                    "ThemeFontsSource.GetFontFaces {FontFaces}",
                    string.Join(", ", fontNames));
            }

            return fontNames;
        }

        public void ReplaceFont(string oldFontName, string newFontName)
        {
            if (!ContainsFont(oldFontName))
            {
                return;
            }

            // Working on a clone leaves themeFonts unchanged, and themeFonts is still the value
            // passed to getMasterSlidesForThemeFonts below.
            IThemeFonts prototypeThemeFonts = (IThemeFonts)themeFonts.Clone();

            // Every matching slot is replaced, not just the first. With Major "Calibri Light",
            // Minor "Calibri" and old name "calibri", only Minor becomes the new name; if both
            // slots held "Calibri", both would change.
            if (prototypeThemeFonts.MajorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
            {
                prototypeThemeFonts.MajorFontName = newFontName;
            }
            if (prototypeThemeFonts.MinorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
            {
                prototypeThemeFonts.MinorFontName = newFontName;
            }
            if (prototypeThemeFonts.AsianMajorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
            {
                prototypeThemeFonts.AsianMajorFontName = newFontName;
            }
            if (prototypeThemeFonts.AsianMinorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
            {
                prototypeThemeFonts.AsianMinorFontName = newFontName;
            }

            // Find existing theme with matching fonts
            IThemeFonts themeFontsToUse = themes.GetAllThemeFonts()
                                               .FirstOrDefault(fonts => ThemeFontsAreSame(fonts, prototypeThemeFonts))
                                          ?? themeFontsService.Create(prototypeThemeFonts);

            // The matching or newly created set is obtained before the undo group opens; only the
            // slide reassignments happen inside it.
            using (IUndoGroup undoGroup = undoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
            {
                foreach (IMasterSlide slide in getMasterSlidesForThemeFonts(themeFonts))
                {
                    undoGroup.Add(slide);
                    slide.Fonts = themeFontsToUse;
                }
            }
        }

        /// <summary>
        /// Two sets count as the same when all four names match ignoring case, so an existing set
        /// that differs only in casing is reused.
        /// </summary>
        private static bool ThemeFontsAreSame(IThemeFonts font1, IThemeFonts font2)
        {
            return font1.MajorFontName.Equals(font2.MajorFontName, StringComparison.OrdinalIgnoreCase) &&
                   font1.MinorFontName.Equals(font2.MinorFontName, StringComparison.OrdinalIgnoreCase) &&
                   font1.AsianMajorFontName.Equals(font2.AsianMajorFontName, StringComparison.OrdinalIgnoreCase) &&
                   font1.AsianMinorFontName.Equals(font2.AsianMinorFontName, StringComparison.OrdinalIgnoreCase);
        }

        private bool ContainsFont(string fontName)
        {
            return themeFonts.MajorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase) ||
                   themeFonts.MinorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase) ||
                   themeFonts.AsianMajorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase) ||
                   themeFonts.AsianMinorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
