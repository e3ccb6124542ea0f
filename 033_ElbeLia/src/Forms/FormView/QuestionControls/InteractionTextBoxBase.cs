using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Triggers;
using Zaldaren.Collections.Generic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    [ToolboxItem(false)]
    public class InteractionTextBoxBase : SimpleGridListTextBox
    {
        /// <summary>
        /// The question control
        /// </summary>
        private readonly QuestionControlBase questionControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionTextBoxBase"/> class.
        /// </summary>
        /// <param name="questionControl">The question control.</param>
        public InteractionTextBoxBase(QuestionControlBase questionControl)
            : base(questionControl)
        {
            this.questionControl = questionControl;
        }


        /// <summary>
        /// Gets a value indicating whether this instance can paste.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can paste; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public override bool CanPaste
        {
            get
            {
                try
                {
                    // Pasting is also allowed when the clipboard holds hyperlinks. Any clipboard
                    // access failure is treated as "cannot paste".
                    return base.CanPaste ||
                        ClipboardEx.GetDataObject().ContainsHyperlinks();
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the triggers.
        /// </summary>
        /// <value>
        /// The triggers.
        /// </value>
        public virtual List<ITriggerBase> Triggers => questionControl?.Triggers;

        /// <summary>
        /// Gets the hyperlinks.
        /// </summary>
        /// <value>
        /// The hyperlinks.
        /// </value>
        public virtual IHyperlinkList Hyperlinks => questionControl?.Hyperlinks;


        /// <summary>
        /// Pastes this instance.
        /// </summary>
        public override void Paste()
        {
            IHyperlinkClipboardData data = ClipboardEx.GetDataObject().TryGetHyperlinkClipboardData();

            // Hyperlink paste needs both the hyperlink and trigger lists from the question
            // control; if either is missing, or there is no hyperlink data, a normal paste is done
            // instead.
            if (data != null && Hyperlinks != null && Triggers != null)
            {
                Guid guid = Hyperlinks.NextId();
                var range = TextEditor.Control.Document.Selection;
                // The selection's hyperlink ID must match the TextHyperlink record added below.
                range.Hyperlink.Id = guid;
                range.Hyperlink.Text = data.Text;
                var link = new TextHyperlink(guid);
                var trigger = data.Trigger;
                // The trigger is given a fresh GUID so a pasted copy never shares an identity with
                // the trigger it was copied from.
                trigger.Guid = Guid.NewGuid();
                link.TriggerGuid = trigger.Guid;
                link.Enabled = true;
                Triggers.Add(trigger);
                Hyperlinks.Add(link);
            }
            else
            {
                base.Paste();
            }
        }
    }
}
