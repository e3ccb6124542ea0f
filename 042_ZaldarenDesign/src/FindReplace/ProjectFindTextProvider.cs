using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.FindReplace
{
    /// <summary>
    /// The find dialog's search over a whole project: every text holder of every slide, scene by
    /// scene and slide by slide (the slide's shapes, its layers' shapes, then its notes). Find
    /// selects the next match after the last one found and goes on from there on the next call;
    /// Replace replaces the selected match in the text being edited; ReplaceAll replaces in every
    /// slide.
    /// </summary>
    public sealed class ProjectFindTextProvider : IFindTextProvider
    {
        private readonly IProject project;
        private List<IFindReplaceTextProvider> providers;
        private int nextProvider;
        private IFindReplaceTextOperation operation;

        public ProjectFindTextProvider(IProject project)
        {
            this.project = project;
            FormatterContext.UpdateContext += FormatterContext_UpdateContext;
        }

        public event EventHandler SelectionChanged;

        /// <summary>True while a match is selected in a text editor.</summary>
        public bool HasSelection => FormatterContext.TextEditor != null;

        public bool FindText(string findText, bool matchCase, bool wholeWordsOnly)
        {
            if (string.IsNullOrEmpty(findText))
            {
                return false;
            }

            providers ??= GetProviders().ToList();
            RichTextBoxFinds options = GetOptions(matchCase, wholeWordsOnly);
            while (true)
            {
                if (operation == null)
                {
                    if (nextProvider >= providers.Count)
                    {
                        // The end of the project: the next search starts again at the first slide.
                        Reset();
                        return false;
                    }

                    operation = providers[nextProvider++].Begin();
                }

                if (!operation.MoveNext())
                {
                    operation.Dispose();
                    operation = null;
                    continue;
                }

                if (operation.Find(findText, options))
                {
                    return true;
                }
            }
        }

        public bool Replace(string findText, string replaceWith)
        {
            ITextEditor editor = FormatterContext.TextEditor;
            if (editor == null)
            {
                return false;
            }

            editor.Control.ReplaceSelection(findText, replaceWith);
            return true;
        }

        public int ReplaceAll(string findText, string replaceWith, bool matchCase, bool wholeWordsOnly)
        {
            if (string.IsNullOrEmpty(findText))
            {
                return 0;
            }

            RichTextBoxFinds options = GetOptions(matchCase, wholeWordsOnly);
            int count = GetProviders().Sum(provider => provider.ReplaceAll(findText, replaceWith, options));
            Reset();
            return count;
        }

        public void Reset()
        {
            operation?.Dispose();
            operation = null;
            providers = null;
            nextProvider = 0;
        }

        public void Dispose()
        {
            FormatterContext.UpdateContext -= FormatterContext_UpdateContext;
            Reset();
        }

        private IEnumerable<IFindReplaceTextProvider> GetProviders()
        {
            foreach (IScene scene in project.Scenes.ToList())
            {
                foreach (ISlide slide in scene.Slides.OfType<ISlide>().ToList())
                {
                    foreach (var provider in slide.Shapes.OfType<IFindReplaceTextProvider>())
                    {
                        yield return provider;
                    }

                    foreach (ISubSlide layer in slide.SubSlides.OfType<ISubSlide>())
                    {
                        foreach (var provider in layer.Shapes.OfType<IFindReplaceTextProvider>())
                        {
                            yield return provider;
                        }
                    }

                    yield return slide;
                }
            }
        }

        private static RichTextBoxFinds GetOptions(bool matchCase, bool wholeWordsOnly) =>
            (matchCase ? RichTextBoxFinds.MatchCase : RichTextBoxFinds.None) |
            (wholeWordsOnly ? RichTextBoxFinds.WholeWord : RichTextBoxFinds.None);

        private void FormatterContext_UpdateContext(object sender, UpdateContextEventArgs e) =>
            SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}
