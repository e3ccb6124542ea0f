/*
 * Links a hyperlink in a text box to a trigger whose action jumps to a file or URL when clicked.
 * The link's text is stored as the string data of CustomActionData. UserControl,
 * BeforeDeleteTrigger and UpdateLinkText each load the owning text box's text into a TextEditor
 * and walk its hyperlinks. For each one they look up the text box's hyperlink entry with the same
 * Id and act only when that entry's TriggerGuid equals this trigger's Guid. The wizard control is
 * built lazily and cached until DisposeUserControls clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.RichText;

namespace Zaldaren.Design.DataModel.Triggers
{
    [Serializable]
    public sealed class HyperLinkTrigger :
        Trigger<HyperLinkTriggerModel>, IHyperLinkTrigger
    {
        /// <summary>
        /// Created on first access to UserControl and set back to null by DisposeUserControls, so
        /// the next access builds a fresh one.
        /// </summary>
        private HyperlinkTriggerUserControl userControl;

        public string LinkId
        {
            get;
            set;
        }

        /// <summary>
        /// The getter treats a missing CustomActionData as empty while the setter creates it on
        /// demand.
        /// </summary>
        public string LinkText
        {
            get
            {
                if (this.Data.CustomActionData == null || this.Data.CustomActionData.IsEmpty)
                {
                    return string.Empty;
                }

                return this.Data.CustomActionData.StringData;
            }
            set
            {
                if (this.Data.CustomActionData == null)
                {
                    this.Data.CustomActionData = new CustomActionData();
                }

                this.Data.CustomActionData.StringData = value;
            }
        }

        public string HyperlinkTarget => this.Data.Open;

        public override bool CanChangeProvider => false;

        public override TriggerWizardUserControl UserControl
        {
            get
            {
                if (this.userControl == null)
                {
                    // When the owner is not a text box, the stored LinkText is shown unchanged.
                    if (this.ITrigger is ITextBox parent)
                    {
                        using (TextEditor textEditor = new TextEditor(parent as ITextBaseFormat))
                        {
                            textEditor.LoadRtfOrState(parent.EditText);
                            // The loop does not stop at a match, so if several links point to this
                            // trigger, the last one's text is the one kept.
                            foreach (var childHyperlink in textEditor.Control.Document.Hyperlinks.Hyperlinks)
                            {
                                var hyperlink = parent.Hyperlinks[childHyperlink.Id];
                                if (hyperlink != null && hyperlink.TriggerGuid.Equals(this.Guid))
                                {
                                    this.LinkText = childHyperlink.Text;
                                }
                            }
                        }
                    }

                    // Built only after LinkText has been refreshed, so the control starts with the
                    // current link text.
                    this.userControl = new HyperlinkTriggerUserControl
                                           {
                                               LinkText = this.LinkText,
                                           };
                }

                return this.userControl;
            }
        }

        #region Constructors

        public HyperLinkTrigger()
            : base(string.Empty, TriggerType.OnClick)
        {
            this.Data.Action = Zaldaren.Design.Triggers.Action.jumpToFileUrl;
            this.Data.OnStringEvent = "OnClick";
            // CustomActionData is created up front, so a new trigger has somewhere to store its
            // link text from the start.
            this.Data.CustomActionData = new CustomActionData();
        }

        public HyperLinkTrigger(HyperLinkTriggerModel model)
            : base(model) { }

        private HyperLinkTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        public override void BeforeDeleteTrigger()
        {
            if (this.ITrigger is ITextBox parent)
            {
                using (TextEditor textEditor = new TextEditor(parent as ITextBaseFormat))
                {
                    textEditor.LoadRtfOrState(parent.EditText);

                    foreach (var childHyperlink in textEditor.Control.Document.Hyperlinks.Hyperlinks)
                    {
                        var hyperlink = parent.Hyperlinks[childHyperlink.Id];
                        if (hyperlink != null && hyperlink.TriggerGuid.Equals(this.Guid))
                        {
                            // The link is removed from the editor document, its model entry is
                            // disabled and then taken out of the parent's collection. Finally the
                            // edited document state is written back to parent.Text. The early
                            // return means only the first matching link is removed.
                            textEditor.Control.Document.Hyperlinks.Remove(hyperlink.Id);
                            hyperlink.Enabled = false;
                            parent.Hyperlinks.Remove(childHyperlink.Id);
                            parent.Text = textEditor.Control.Document.State;
                            return;
                        }
                    }
                }
            }
        }

        public void UpdateLinkText(string linkText)
        {
            if (this.ITrigger is ITextBox parent)
            {
                using (TextEditor textEditor = new TextEditor(parent as ITextBaseFormat))
                {
                    textEditor.LoadRtfOrState(parent.EditText);

                    // ToList takes a snapshot of the links, which is then reversed so they are
                    // visited from last to first.
                    var links = textEditor.Control.Document.Hyperlinks.Hyperlinks.ToList();

                    // backward pass
                    links.Reverse();

                    foreach (var childHyperlink in links)
                    {
                        var hyperlink = parent.Hyperlinks[childHyperlink.Id];
                        if (hyperlink != null && hyperlink.TriggerGuid.Equals(this.Guid))
                        {
                            // Every link tied to this trigger gets the new text and is re-enabled.
                            // parent.Text is rewritten after each change.
                            childHyperlink.Text = linkText;
                            hyperlink.Enabled = true;
                            parent.Text = textEditor.Control.Document.State;
                        }
                    }
                }
            }
        }

        public override void EditComplete(bool update, ITriggerData data)
        {
            // When update is false the edit is dropped and neither the stored text nor the
            // document changes.
            if (update)
            {
                // Reads the cached control, so UserControl must have been accessed since the last
                // DisposeUserControls. Otherwise userControl is null at this point.
                this.LinkText = userControl.LinkText;
                this.UpdateLinkText(this.LinkText);
            }
        }

        public override void DisposeUserControls()
        {
            // Base controls are disposed first. The field is then nulled so that UserControl will
            // rebuild it.
            base.DisposeUserControls();

            if (this.userControl != null)
            {
                this.userControl.Dispose();
                this.userControl = null;
            }
        }
    }
}
