/*
 * Feedback text box that reports the open FeedbackForm's hyperlinks and triggers instead of
 * holding its own. It finds that form through the static FeedbackForm.Current and returns null for
 * both when no form is registered.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using ElbeLia.Forms.FormView.QuestionControls;
using Zaldaren.Design;
using Microsoft.Win32;

namespace ElbeLia.Forms.FormView
{
    [ToolboxItem(false)]
    sealed class FeedbackTextBox : InteractionTextBoxBase
    {
        public FeedbackTextBox(QuestionControlBase questionControl) : base(questionControl)
        {
        }

        /// <summary>
        /// The parameterless form passes no question control. FeedbackForm's designer code uses
        /// this constructor.
        /// </summary>
        public FeedbackTextBox() : base(null)
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                // ORs one extra window style bit into whatever the base class requests, keeping
                // all the base bits.
                param.Style = param.Style | 0x00800000;
                return param;
            }
        }
        public override IHyperlinkList Hyperlinks
        {
            get
            {
                var form = GetFeedbackForm();
                if (form != null)
                    return form.Hyperlinks;

                return null;
            }
        }

        public override List<ITriggerBase> Triggers
        {
            get
            {
                var form = GetFeedbackForm();
                if (form != null)
                    return form.Triggers;

                return null;
            }
        }

        /// <summary>
        /// Returns whichever FeedbackForm most recently registered itself, not necessarily the form
        /// that contains this control.
        /// </summary>
        FeedbackForm GetFeedbackForm()
        {
            return FeedbackForm.Current;
        }
    }
}
