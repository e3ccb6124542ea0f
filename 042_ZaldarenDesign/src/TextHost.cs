/*
 * Supplies host services to a text control: a spell checker, the project's spell-check rules,
 * mouse transformation through the slide view's stage, variable replacements from the slide, key
 * handling and context menus. The editor it serves is either passed in or taken from the slide
 * view's inplace editor, and the two popups are created lazily against that editor. Misspelled or
 * ungrammatical words get the spelling popup; anything else gets the stage's ribbon popup or a
 * text popup. Mouse capture is released around the popup and restored afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon.Popups.Context;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design
{
    public class TextHost : ITextHost, ISpellCheckerRulesProvider, ITextInputKeyHandler
    {
        private readonly SlideView slideView;
        private readonly ISpellChecker spellChecker;
        private readonly ITextEditor textEditor;
        private SpellingContextPopup spellingContextPopup;
        private TextContextPopup textContextPopup;

        /// <summary>
        /// Chains to the other constructor with no editor, so TextEditor always resolves through
        /// the slide view's inplace editor.
        /// </summary>
        public TextHost(SlideView slideView)
            : this()
        {
            this.slideView = slideView;
        }

        public TextHost(ITextEditor textEditor = null)
        {
            this.spellChecker = new TextSpellChecker(this);
            this.textEditor = textEditor;
        }
        protected virtual ITextEditor TextEditor
        {
            // An explicitly given editor wins. Otherwise slideView must be set, since it is
            // dereferenced here.
            get { return this.textEditor ?? this.slideView.InplaceEditor; }
        }

        private Control Control
        {
            get { return this.TextEditor.Control.Control; }
        }

        public ISpellChecker SpellChecker
        {
            get { return this.spellChecker; }
        }

        public MouseEventArgs TransformMouseEvent(MouseEventArgs e)
        {
            // Without a slide view or a stage, the event is returned untransformed.
            if (this.slideView == null || this.slideView.Stage == null)
            {
                return e;
            }
            return this.slideView.Stage.TransformMouseEvent(e);
        }

        public void ResizeContent()
        {
        }

        private SpellingContextPopup SpellingContextPopup
        {
            get { return this.spellingContextPopup ?? (this.spellingContextPopup = new SpellingContextPopup(this.TextEditor)); }
        }

        private TextContextPopup TextContextPopup
        {
            get { return this.textContextPopup ?? (this.textContextPopup = new TextContextPopup(this.TextEditor, this.slideView)); }
        }

        public virtual void ShowContextMenu(ITextRange wordRange, SpellCheckResult spellCheckResult, Point position)
        {
            FormattingToolWindow.HideWindow();

            // Capture is released so the popup can take the mouse. In the finally block it is
            // taken back only if the control is still visible and focused.
            this.Control.Capture = false;
            try
            {
                if (spellCheckResult == SpellCheckResult.MisspelledWord || spellCheckResult == SpellCheckResult.BadGrammar)
                {
                    this.SpellingContextPopup.ShowStandalone(wordRange, spellCheckResult, position);
                }
                else
                {
                    // The stage's ribbon popup is preferred; the lazily created text popup is used
                    // only when there is no slide view, stage or ribbon popup.
                    var pop = this.slideView?.Stage?.GetRibbonContextPopup() ?? this.TextContextPopup;
                    pop.ShowStandalone(this.Control, position);
                }
            }
            finally
            {
                if (this.Control.Visible && this.Control.Focused)
                {
                    this.Control.Capture = true;
                }
            }
        }

        public Zaldaren.Model.Text.VariableReplacement GetVariableReplacement(string variableName)
        {
            if (this.slideView != null)
            {
                // Replacements are looked up against the slide view's current slide; without a
                // slide view a fixed replacement built from null and constant flags is returned.
                return VariableContentTranslation.GetReplacement(variableName, this.slideView.Slide);
            }

            return new VariableReplacement(null, false, true);
        }
        
        public ISpellCheckerRules Rules
        {
            get { return ProjectProvider.Current; }
        }

        public bool? IsInputKey(Keys keyData)
        {
            // Defers to the edited shape's layer when it handles input keys. Null means there is
            // no shape, no layer, or a layer that does not implement ITextInputKeyHandler.
            return (this.TextEditor.Shape?.Layer as ITextInputKeyHandler)?.IsInputKey(keyData);
        }
    }
}
