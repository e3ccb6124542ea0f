/*
 * Reports and rewrites the fonts used in one slide's note text. Both the scan and the rewrite of
 * the note string go through the injected IDocumentStateHelper. GetFontFaces returns what the
 * helper finds and logs it when the missing-fonts logger allows it. ReplaceFont writes the new
 * note back inside an undo group only when the text actually changed.
 */
using System.Linq;
using Diagnostics = Zaldaren.Diagnostics;
using System;
using Zaldaren.Design;
using Zaldaren.Text;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace ElbeLia.FontSources
{
    internal sealed class SlideNotesFontSource : IFontSource
    {
        private readonly ISlide slide;
        private readonly IUndoManager undoManager;
        private readonly IDocumentStateHelper documentStateHelper;

        public SlideNotesFontSource(ISlide slide, IUndoManager undoManager, IDocumentStateHelper documentStateHelper)
        {
            this.slide = slide;
            this.undoManager = undoManager;
            this.documentStateHelper = documentStateHelper;
        }

        public IEnumerable<string> GetFontFaces()
        {
            List<string> result = documentStateHelper.GetFontFaces(slide.Note).ToList();

            // An empty list is returned as it is, so nothing is logged for a slide whose note uses
            // no fonts.
            if (!result.Any())
            {
                return result;
            }

            Log(result);

            return result;
        }

        public void ReplaceFont(string oldFontName, string newFontName)
        {
            string text = documentStateHelper.ReplaceFontFace(slide.Note, oldFontName, newFontName);

            // This comparison is ordinal. If the helper returned identical text, the old font was
            // not present, and no undo group is opened.
            if (string.Equals(slide.Note, text, StringComparison.Ordinal))
            {
                return;
            }

            using (IUndoGroup undoGroup = undoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
            {
                undoGroup.Add(slide);

                slide.Note = text;
            }
        }

        private void Log(IEnumerable<string> fontFaces)
        {
            // Checking IsEnabled first avoids building the comma-joined font list when Information
            // logging is off.
            if (!Diagnostics.Loggers.CheckMissingFonts.IsEnabled(LogLevel.Information))
            {
                return;
            }
            if (slide is not { } notNullSlide)
            {
                return;
            }

            Diagnostics.Loggers.CheckMissingFonts.LogInformation(
                "SlideNotesFontSource.GetFontFaces [{SlideName}] {FontFaces}",
                notNullSlide.DisplayName ?? string.Empty,
                string.Join(", ", fontFaces)
            );
        }
    }
}
