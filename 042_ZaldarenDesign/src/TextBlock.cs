/*
 * Adapts one shape's text to the spell checker's IBlock contract. The shape's stored text is
 * loaded into a private TextEditor, whose document text, state and selection are exposed here, and
 * replacements are applied there. When the checker reports a change, the edited document state is
 * written back to the shape inside a single undo group and the shape is redrawn before Changed is
 * raised. Completion and context requests are relayed as the Checked and ShowContext events, and
 * link text and clicks come from the shape.
 */
using System;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design
{
    public sealed class TextBlock : DisposableBase, IBlock
    {
        /// <summary>
        /// Owned by this block: created in the constructor and disposed with it. Its text control
        /// is created on first access.
        /// </summary>
        private readonly TextEditor textEditor;
        private readonly IShape shape;

        public TextBlock(IShape shape)
        {
            this.shape = shape;
            this.textEditor = new TextEditor();
            // shape must not be null here. Its text may be RTF or a saved document state.
            this.textEditor.LoadRtfOrState(shape.Text);
        }

        public string Text
        {
            get
            {
                // Plain text only; State carries the serialized, formatted form.
                return this.textEditor.Control.Document.Text;
            }
        }

        public string State
        {
            get { return this.textEditor.Control.Document.State; }
            set { this.textEditor.Control.Document.State = value; }
        }

        public override string ToString()
        {
            return this.Text;
        }

        public event EventHandler Checked;
        private void OnChecked(EventArgs e)
        {
            if (Checked != null)
            {
                Checked(this, e);
            }
        }

        public event EventHandler ShowContext;
        private void OnShowContext(EventArgs e)
        {
            if (ShowContext != null)
            {
                ShowContext(this, e);
            }
        }

        public event EventHandler Changed;
        private void OnChanged(EventArgs e)
        {
            // Writing the state back and invalidating happen inside one grouping, so the
            // replacement is a single undo step named by the ReplaceText resource.
            using (this.shape.UndoManager.BeginUndoGrouping(Properties.Resources.ReplaceText))
            {
                this.shape.Text = this.textEditor.Control.Document.State;
                this.shape.Invalidate();
            }

            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        public Guid BlockGuid
        {
            get { return this.shape.Guid; }
        }

        /// <summary>
        /// The checker reads and writes the serialized state, not plain text.
        /// </summary>
        public string TextToSpellCheck
        {
            get { return this.State; }
            set
            {
                // The selection is captured as start and end offsets before the state is replaced,
                // and the same offsets are re-selected afterwards.
                var range = this.textEditor.Control.Document.Selection;
                var rangePlus = new Zaldaren.Text.Range(range.Start, range.Start + range.Length);

                this.State = value;

                this.textEditor.Control.Select(rangePlus.Begin, rangePlus.Length);
            }
        }

        public void GetRange(ref int start, ref int end)
        {
            var range = this.textEditor.Control.Document.Selection;
            start = range.Start;
            // end is exclusive: a selection starting at 4 with length 3 gives start 4, end 7.
            end = start + range.Length;
        }

        public void SetRange(int start, int end)
        {
            // Converts the end offset back to a length, so SetRange(4, 7) selects 3 characters.
            this.textEditor.Control.Select(start, end - start);
        }

        public void Replace(string text)
        {
            // Only the currently selected text is replaced; call SetRange first to target a span.
            this.textEditor.Control.Document.Selection.Text = text;
        }

        public void Starting()
        {
            
        }

        void IBlock.ShowContext()
        {
            OnShowContext(EventArgs.Empty);
        }

        void IBlock.Completed()
        {
            OnChecked(EventArgs.Empty);
        }

        void IBlock.Aborted()
        {
            
        }

        void IBlock.Changed()
        {
            OnChanged(EventArgs.Empty);
        }

        bool IBlock.ShowLink
        {
            get
            {
                // Whether the spell-check link shows depends solely on the current project's
                // feature support.
                if (ProjectProvider.Current.Supports(ProjectFeature.ShowSpellCheckLinkOnShapes))
                {
                    return true;
                }
                return false;
            }
        }

        string IBlock.Link
        {
            get
            {
                // With no shape, the link is an empty string and clicks are ignored.
                if (this.shape != null)
                {
                    return this.shape.SpellingLink;
                }

                return string.Empty;
            }
        }

        void IBlock.LinkClicked(SpellingLinkClickedEventArgs e)
        {
            if (this.shape!= null)
            {
                this.shape.SpellingLinkClicked(e);
            }
        }

        protected override void DisposeManagedResources()
        {
            if (this.textEditor != null)
            {
                // Disposing the block also disposes its editor and, through it, the control the
                // editor created.
                this.textEditor.Dispose();
            }
        }

        protected override void DisposeUnmanagedResources()
        {
           
        }
    }
}
