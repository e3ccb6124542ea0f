/*
 * Runs a text editing session around an ITextControl. It holds the host, base format, optional
 * hyperlink and trigger lists, and the target shape, and forwards document, clipboard and
 * undo/redo operations to the control. When no control is supplied, a TextPane is created on first
 * use and disposed with the editor. Hyperlinks, triggers and the trigger provider fall back to the
 * shape in the slide view's inplace editor when they were not set. Live preview saves the document
 * state on the first begin and restores it on the last end; CancelEdit hides the control while
 * Cancelled is true. Static helpers turn a state into plain text and apply plain-text edits while
 * keeping formatting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using IClipboard = Zaldaren.Model.IClipboard;

namespace Zaldaren.Design
{
    public class TextEditor : DisposableBase, ILoadableTextEditor
    {
        private readonly ITextHost host;
        private readonly ITextBaseFormat textBaseFormat;
        /// <summary>
        /// Snapshot taken when live preview starts. livePreviewCount tracks nesting, so only the
        /// outermost begin and end save and restore.
        /// </summary>
        private object liveState;
        private int livePreviewCount;
        /// <summary>
        /// True only when CreateTextControl built the control; this decides whether disposal also
        /// disposes the control.
        /// </summary>
        private bool ownsControl;
        private ITextControl control;
        private IHyperlinkList hyperlinks;
        private ITriggerList triggers;
        private ITriggerProvider triggerProvider;
        private ITextFormatter targetShape;
        /// <summary>
        /// Nesting depth of BeginEdit/EndEdit calls; Editing is true while it is above zero.
        /// </summary>
        private int editCount;

        #region TextEditor(...)

        public TextEditor()
            : this(null, null, null)
        {
        }

        public TextEditor(ITextHost host)
            : this(null, host, null)
        {
        }

        public TextEditor(ITextControl textControl, ITextHost textHost = null)
            : this(textControl, textHost, null)
        {
        }

        public TextEditor(ITextBaseFormat textBaseFormat)
            : this(null, null, textBaseFormat)
        {
        }

        public TextEditor(ITextHost textHost, ITextBaseFormat textBaseFormat)
            : this(null, textHost, textBaseFormat)
        {

        }

        /// <summary>
        /// Every public constructor ends here. A null host or format is replaced by a default, and
        /// a null control is left to be created lazily.
        /// </summary>
        private TextEditor(ITextControl textControl, ITextHost textHost, ITextBaseFormat textBaseFormat)
        {
            this.host = textHost ?? new TextHost();
            this.textBaseFormat = textBaseFormat ?? new DefaultTextBaseFormat();
            this.control = textControl;
        }

          private ITextControl CreateTextControl()
          {
              // Marked as owned before the pane is built. The pane shares this editor's format and
              // host.
              ownsControl = true;

              TextPane textPane = new TextPane()
              {
                  TextBaseFormat = this.textBaseFormat,
                  Host = this.host,
              };
              return textPane;
        }

        #endregion

        #region ITextEditor members

        public ITextHost Host
        {
            get { return this.host; }
        }

        public ITextControl Control
        {
            get
            {
                // Any member that goes through Control, including LoadRtfOrState, Save and the
                // clipboard members, creates the pane on first use.
                return control ?? (control = CreateTextControl());
            }
        }

        public IHyperlinkList Hyperlinks
        {
            get
            {
                // An explicitly set list wins. Otherwise the hyperlinks of the text box being
                // edited in the slide view are used, and the result is null when there is neither.
                if (this.hyperlinks != null)
                {
                    return this.hyperlinks;
                }
                
                var textbox = BaseCommand.SlideView?.InplaceEditor.Shape as ITextBox;

                if (textbox != null)
                {
                    return textbox.Hyperlinks;
                }
                return null;
            }
            set
            {
                this.hyperlinks = value;
            }
        }

        public IEnumerable<(string, IEnumerable<Rectangle>)> Variables
        {
            get
            {
                // Only a TextPane reports variables and their rectangles; any other control yields
                // an empty sequence.
                var textPane = this.Control as TextPane;
                if (textPane != null)
                {
                    return textPane.Variables;
                }
                return Array.Empty<(string, IEnumerable<Rectangle>)>();
            }
        }

        public ITriggerList Triggers
        {
            get
            {
                ITriggerList result = this.triggers;

                // Same fallback as Hyperlinks. The result is null when there is no inplace shape
                // or that shape has no triggers.
                if (result == null)
                {
                    // Like Hyperlinks, this fallback null-checks SlideView.
                    var shape = BaseCommand.SlideView?.InplaceEditor.Shape as IShape;
                    if (shape == null) return null;

                    if (shape.Triggers != null)
                    {
                        result = shape.Triggers;
                    }
                }

                return result;
            }
            set
            {
                this.triggers = value;
            }
        }

        public ITriggerProvider TriggerProvider
        {
            get
            {
                // Because `as` binds tighter than `??`, the explicit provider wins, and otherwise
                // the inplace shape is used only if it implements ITriggerProvider.
                return this.triggerProvider ?? BaseCommand.SlideView?.InplaceEditor.Shape as ITriggerProvider;
            }
            set
            {
                this.triggerProvider = value;
            }
        }

        public ITextFormatter Shape
        {
            get { return this.targetShape; }
            set
            {
                // Reassigning the same shape returns early, so the handler is never subscribed
                // twice.
                if (ReferenceEquals(this.targetShape, value))
                {
                    return;
                }

                // The editor lets go of its shape when the shape leaves its editing context.
                if (this.targetShape is Shape oldShape)
                {
                    oldShape.EditingContextStateChanging -= shape_EditingContextStateChanging;
                }

                this.targetShape = value;
                if (this.targetShape is Shape newShape)
                {
                    newShape.EditingContextStateChanging += shape_EditingContextStateChanging;
                }
            }
        }

        private void shape_EditingContextStateChanging(object sender, EventArgs e)
        {
            // The target is captured before Shape is cleared, which also unsubscribes; the saved
            // reference is then reselected as edited.
            var target = this.Shape;
            this.Control?.Control?.Hide();
            this.Shape = null;

            if (target == null) return;
            target.Select(ShapeSelectionReason.Edited);
        }

        private void shape_LocationChanged(object sender, EventArgs e)
        {
        }

        private void Shapes_ShapeZOrderChanged(object sender, ShapeEventArgs e)
        {
        }

        #endregion
        
        public static bool IsDocument(string value)
        {
            return DocumentStateHelper.IsDocument(value);
        }

        void ILoadableTextEditor.LoadRtfOrState(string stateOrRtf)
        {
            this.LoadRtfOrState(stateOrRtf, null, null);
        }

        public void LoadRtfOrState(string stateOrRtf, ITextStyleFactory textStyleFactory = null, Model.Text.TextStyles.IThemeTextStyleFactory themeTextStyleFactory = null)
        {
            this.Control.LoadRtfOrState(stateOrRtf, textStyleFactory, themeTextStyleFactory);
        }

        public static string GetPlainText(string state)
        {
            using (TextReader textReader = new TextReader(null))
            {
                textReader.Document.State = state;
                return textReader.Document.Text;
            }
        }

        public static string ReplaceTextKeepingFormatting(string state, string plainText)
        {
            // Returns null when the plain text is already identical, so callers can tell that
            // nothing changed.
            if (GetPlainText(state) == plainText)
            {
                return null;
            }

            using (TextEditor textEditor = new TextEditor())
            {
                textEditor.LoadRtfOrState(state);
                ITextControl hostControl = textEditor.Control;

                // Changes are applied from last to first, so replacing a later span never shifts
                // the OldStart offsets of earlier spans still to be applied.
                foreach (TextChange change in TextComparer.GetChanges(hostControl.Document.Text, plainText).Reverse())
                {
                    hostControl.Select(change.OldStart, change.OldLength);
                    hostControl.Document.Selection.Text = change.NewText;
                }

                // Untouched runs keep their original formatting in the returned state.
                return hostControl.Document.State;
            }
        }

        public bool SupportsTextStyles
        {
            get
            {
                return true;
            }
        }

        public bool SupportsFontStyle(EditorFontStyle fstyle)
        {

            // Without a target that is an IShape, every font and paragraph style is reported as
            // supported.
            var shape = this.Shape as IShape;
            if (shape == null)
            {
                return true;
            }
            return shape.SupportsFontStyle(fstyle);
        }

        public bool SupportsParagraphStyle(EditorParagraphStyle pstyle)
        {
            var shape = this.Shape as IShape;
            if (shape == null)
            {
                return true;
            }
            return shape.SupportsParagraphStyle(pstyle);
        }

        public void Invalidate()
        {
            (this.Control as Control)?.Invalidate();
        }

        public void ForceUpdate()
        {

        }

        public int Count
        {
            get { return 1; }
        }

        public object Save()
        {
            return this.Control.Document.State;
        }

        public void Restore(object state)
        {
            // The selection is saved as offsets, and scale is forced to 1 while the state loads.
            // Both are put back afterwards.
            var pos = this.Control.Document.Selection;
            var begin = new Zaldaren.Text.Range(pos.Start, pos.Start + pos.Length);
            var scale = this.Control.Document.Scale;
            this.Control.Document.Scale = 1.0f;
            this.Control.Document.State = state.ToString();
            this.Control.Document.Scale = scale;
            this.Control.Select(begin.Begin, begin.Length);
        }

        public void BeginEdit()
        {
            this.editCount++;
        }

        public void EndEdit()
        {
            // Clamped at zero, so an extra EndEdit cannot leave the count negative and swallow the
            // next BeginEdit.
            this.editCount--;

            if (this.editCount < 0)
            {
                this.editCount = 0;
            }
        }

        public bool Editing
        {
            get
            {
                return this.editCount > 0;
            }
        }

        public bool Cancelled
        {
            get;
            private set;
        }

        public void CancelEdit(CancelEditReason reason)
        {
            if (reason == CancelEditReason.Undo)
            {
                // We may get handed an Undo CancelEdit while the edit is still waiting to be committed.
                // That shouldn't hide the edit. Rather, the outgoing InplaceEditor.cancel() should also
                // get cancelled. Such cases need to be recognised in CanUndo before calling this routine.
                if (this.CanUndo)
                    return;
                // Unlike the other reasons, an Undo with nothing left for the control to undo
                // hides the editor without reselecting the shape.
                this.CancelAndHide();
                return;
            }

            if (reason == CancelEditReason.Redo)
            {
                // A Redo the control can still perform leaves the edit open; otherwise it falls
                // through to hiding and reselecting.
                if (this.CanRedo)
                    return;
            }

            // Captured into a local so the callback reselects the shape that was the target when
            // the cancel began.
            var shapeBeforeHiding = this.Shape;
            this.CancelAndHide(() => shapeBeforeHiding?.Select(ShapeSelectionReason.Edited));
        }

        public void BeginLivePreview()
        {
            if (this.livePreviewCount == 0)
            {
                this.liveState = this.Save();
            }
            this.livePreviewCount++;
        }

        public void EndLivePreview()
        {
            // Clamped at zero. The snapshot is restored only when the count returns to zero and
            // one exists, and undo history is paused so putting it back does not become an
            // undoable edit.
            this.livePreviewCount--;
            if (this.livePreviewCount < 0)
            {
                this.livePreviewCount = 0;
            }
            else if (this.livePreviewCount == 0 && this.liveState != null)
            {
                this.Control.PauseUndoRedoHistory();
                this.Restore(this.liveState);
                this.Control.RestartUndoRedoHistory();
                this.liveState = null;
            }
        }

        public bool LivePreviewing
        {
            get
            {
                return this.livePreviewCount > 0;
            }
        }

        public bool SelectionOnly { get; set; }

        public void SetHyperlink(Guid id, string oldText, string newText, int start, int length)
        {
            this.Control.Document.Hyperlinks.Add(id, newText, start, length);   
        }

        public void InsertSymbol(string fontName, char symbol)
        {
            // Inserts at the selection start and sets the font on the range returned for the
            // inserted symbol.
            this.Control.Document.InsertText(this.Control.Document.Selection.Start, symbol.ToString()).Font.Name = fontName;
        }

        public IThemeColors ThemeColors { get; set; }

        public Zaldaren.Enums.ThemeColorScheme ColorScheme { get; set; }

        public Color DefaultTextColor { get; set; }

        public bool SpellCheck{ get; set; }

        protected override void DisposeManagedResources()
        {
            // A control passed in by the caller is never disposed here; only one created by
            // CreateTextControl is.
            if (this.ownsControl && this.control != null)
            {
                this.control.Dispose();
            }
        }

        protected override void DisposeUnmanagedResources()
        {
           
        }

        #region IClipboard Members

        public void Copy()
        {
            (this.Control as IClipboard)?.Copy();
        }

        public bool CanCopy
        {
            get => (this.Control as IClipboard)?.CanCopy ?? false;
        }

        public void Duplicate()
        {
            (this.Control as IClipboard)?.Duplicate();
        }

        public bool CanDuplicate
        {
            get => (this.Control as IClipboard)?.CanDuplicate ?? false;
        }

        public bool Paste(PasteFormatting pasteFormatting)
        {
            // The control's own paste is tried first. Hyperlink clipboard data is handled only
            // when that fails and both the hyperlink and trigger lists are available.
            if (this.Control is IClipboard clipboard && clipboard.Paste(pasteFormatting))
            {
                return true;
            }

            if (this.Hyperlinks != null && this.Triggers != null)
            {
                var dataObject = ClipboardEx.GetDataObject();

                if (dataObject.ContainsHyperlinks())
                {
                    var data = dataObject.TryGetHyperlinkClipboardData();

                    if (data != null)
                    {
                        // The selection is replaced with the link text and tagged with a fresh
                        // link id. The clipboard trigger gets a new Guid, so pasting the same data
                        // twice gives distinct triggers, and the hyperlink refers to that trigger
                        // by Guid.
                        var id = this.Hyperlinks.NextId();
                        this.Control.Document.ReplaceText(data.Text).LinkId = id;
                        var trigger = data.Trigger;
                        trigger.Guid = Guid.NewGuid();
                        var hyperlink = new TextHyperlink(id) { TriggerGuid = trigger.Guid, Enabled = true };
                        this.Triggers.Add(trigger);
                        this.Hyperlinks.Add(hyperlink);

                        return true;
                    }

                }
            }

            return false;
        }

        public bool CanPaste
        {
            get => (this.Control as IClipboard)?.CanPaste ?? false;
        }

        public void Cut()
        {
            (this.Control as IClipboard)?.Cut();
        }

        public bool CanCut
        {
            get => (this.Control as IClipboard)?.CanCut ?? false;
        }

        public event EventHandler ClipboardChanged
        {
            add
            {
                // When the control does not implement IClipboard, the handler is silently not
                // attached.
                if (this.Control is IClipboard clipboard)
                {
                    clipboard.ClipboardChanged += value;
                }
            }
            remove
            {
                if (this.Control is IClipboard clipboard)
                {
                    clipboard.ClipboardChanged -= value;
                }
            }
        }

        #endregion
        #region IUndoRedo Members

        public void Undo()
        {
            ((IUndoRedo)this.Control).Undo();
        }

        public bool CanUndo
        {
            get { return ((IUndoRedo)this.Control).CanUndo; }
        }

        public string UndoActionName
        {
            get { return ((IUndoRedo)this.Control).UndoActionName; }
        }

        public void Redo()
        {
            ((IUndoRedo)this.Control).Redo();
        }

        public bool CanRedo
        {
            get { return ((IUndoRedo)this.Control).CanRedo; }
        }

        public string RedoActionName
        {
            get { return ((IUndoRedo)this.Control).RedoActionName; }
        }

        public event EventHandler UndoRedoChanged
        {
            add { this.Control.UndoRedoChanged += value; }
            remove { this.Control.UndoRedoChanged -= value; }
        }

        #endregion

        private void CancelAndHide()
        {
            void EmptyAction()
            {
            }
            
            this.CancelAndHide(EmptyAction);
        }

        private void CancelAndHide(System.Action afterHide)
        {
            // Cancelled is true only while the control hides and the callback runs; the finally
            // block resets it even if the callback throws.
            this.Cancelled = true;
            try
            {
                // NB. old style editing doesn't have a control yet
                this.Control?.Control?.Hide();
                afterHide?.Invoke();
            }
            finally
            {
                this.Cancelled = false;
            }
        }
    }
}
