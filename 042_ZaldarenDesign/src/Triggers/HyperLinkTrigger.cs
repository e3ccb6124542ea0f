/*
 * A trigger that links text-box hyperlinks to the jumpToFileUrl action and finds them by matching
 * each hyperlink's TriggerGuid to this trigger's Guid. The hosted object is read as ITextBox. Each
 * operation loads its edit text into a temporary TextEditor and walks the editor document's
 * hyperlinks. It looks each one up by Id in the text box's own hyperlink collection and acts only
 * on those that belong to this trigger. After each change it writes the editor state back to the
 * text box's Text. The link text is kept in CustomActionData.StringData. The wizard control is
 * created lazily, filled from the document, and read back in EditComplete.
 */
#region

using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using HtmlAgilityPack;
using TriggerType = Zaldaren.Enums.TriggerType;

#endregion

namespace Zaldaren.Design.Triggers
{
    [Serializable]
    public sealed class HyperLinkTrigger : Trigger, IHyperLinkTrigger
    {
        /// <summary>
        /// Returned by the XName override as this trigger's XML element name.
        /// </summary>
        public const string LocalName = "hlinkTrig";
        
        /// <summary>
        /// Created the first time UserControl is read and released by DisposeUserControls.
        /// EditComplete reads this field directly.
        /// </summary>
        private HyperlinkTriggerUserControl usercontrol;

        protected override XName XName { get; } = LocalName;

        /// <summary>
        /// A new trigger fires on OnClick with the jumpToFileUrl action. It starts with an empty
        /// CustomActionData, so LinkText has storage from the start.
        /// </summary>
        public HyperLinkTrigger() : base(string.Empty, TriggerType.User)
        {
            Data.Action = Action.jumpToFileUrl;
            Data.OnStringEvent = "OnClick";
            Data.CustomActionData = new CustomActionData();
        }

        public HyperLinkTrigger(HyperLinkTrigger other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public HyperLinkTrigger(XElement xelement, IXContext context) : base(xelement, context) { }

        public string LinkId { get; set; }

        /// <summary>
        /// Kept in CustomActionData.StringData. Reads return an empty string when that object is
        /// null, and writes create it first.
        /// </summary>
        public string LinkText
        {
            get
            {
                return Data.CustomActionData != null ? Data.CustomActionData.StringData : string.Empty;
            }
            set
            {
                if (Data.CustomActionData == null)
                    Data.CustomActionData = new CustomActionData();

                Data.CustomActionData.StringData = value;
            }
        }

        public string HyperlinkTarget
        {
            get { return Data.Open; }
        }

        public override bool CanChangeProvider
        {
            get { return false; }
        }

        /// <summary>
        /// Every hyperlink bound to this trigger is unlinked, from both the editor
        /// document and the text box. The loop runs over a copy of the document's hyperlink
        /// list.
        /// </summary>
        public override void BeforeDeleteTrigger()
        {
            // Only a text-box host carries hyperlinks, so for any other host this method does
            // nothing.
            var textBox = ITrigger as ITextBox;

            if (textBox == null)
                return;

            using (TextEditor te = new TextEditor(textBox as ITextBaseFormat))
            {
                te.LoadRtfOrState(textBox.EditText);

                // The body removes entries from the same document list it is looping over, which
                // is why the loop runs on a snapshot.
                foreach (Zaldaren.Model.Text.IHyperlink document in te.Control.Document.Hyperlinks.Hyperlinks.ToList())
                {
                    ITextHyperlink hyperlink = textBox.Hyperlinks[document.Id];
                    
                    if (hyperlink != null && hyperlink.TriggerGuid == this.Guid)
                    {
                        // The link is removed from the editor document, disabled, and dropped from
                        // the text box's collection. Text is then replaced with the editor state
                        // so both views agree.
                        te.Control.Document.Hyperlinks.Remove(hyperlink.Id);
                        hyperlink.Enabled = false;
                        textBox.Hyperlinks.Remove(document.Id);
                        // sync text
                        textBox.Text = te.Control.Document.State;
                    }
                }
            }
        }

        public override TriggerWizardUserControl UserControl
        {
            get
            {
                if (usercontrol == null)
                {
                    var textBox = ITrigger as ITextBox;

                    if (textBox != null)
                    {
                        using (TextEditor te = new TextEditor(textBox as ITextBaseFormat))
                        {
                            te.LoadRtfOrState(textBox.EditText);

                            // Each matching link overwrites LinkText, so when several links belong
                            // to this trigger, the last one in document order wins.
                            foreach (Zaldaren.Model.Text.IHyperlink document in te.Control.Document.Hyperlinks.Hyperlinks)
                            {
                                ITextHyperlink hyperlink = textBox.Hyperlinks[document.Id];

                                if (hyperlink != null && hyperlink.TriggerGuid == this.Guid)
                                    LinkText = document.Text;
                            }
                        }
                    }

                    // Built only once. Later reads return the same instance, even if the document
                    // has changed since, until DisposeUserControls clears it.
                    usercontrol = new HyperlinkTriggerUserControl { LinkText = LinkText };
                }

                return usercontrol;
            }
        }

        /// <summary>
        /// Gives every hyperlink owned by this trigger the same visible text and marks it enabled.
        /// Does nothing when the host is not a text box.
        /// </summary>
        public void UpdateLinkText(string linkText)
        {
            var textBox = ITrigger as ITextBox;

            if (textBox == null) return;

            using (TextEditor te = new TextEditor(textBox as ITextBaseFormat))
            {
                te.LoadRtfOrState(textBox.EditText);

                var hyperlinks = te.Control.Document.Hyperlinks.Hyperlinks.ToList();
                // Matching links are rewritten from last to first in document order.
                hyperlinks.Reverse();
                
                foreach (Zaldaren.Model.Text.IHyperlink document in hyperlinks)
                {
                    ITextHyperlink hyperlink = textBox.Hyperlinks[document.Id];
                    
                    if (hyperlink != null && hyperlink.TriggerGuid == this.Guid)
                    {
                        document.Text = linkText;
                        hyperlink.Enabled = true;
                        // sync text
                        textBox.Text = te.Control.Document.State;
                    }
                }
            }
            
        }

        /// <summary>
        /// When update is true, the text typed in the control is stored and pushed into the
        /// document. This reads the control field directly, so UserControl must have been read
        /// beforehand. When update is false, nothing changes.
        /// </summary>
        public override void EditComplete(bool update, ITriggerData data)
        {
            if (update)
            {
                LinkText = usercontrol.LinkText;
                UpdateLinkText(LinkText);
            }
        }

        public override void DisposeUserControls()
        {
            // Base cleanup runs first. The null check makes a second call do nothing.
            base.DisposeUserControls();

            if (usercontrol == null) return;

            usercontrol.Dispose();
            usercontrol = null;
        }

#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Deserialization constructor with the SerializationInfo signature for a [Serializable]
        /// type. It only forwards to the base.
        /// </summary>
        private HyperLinkTrigger(SerializationInfo info, StreamingContext context) : base(info, context) { }
#pragma warning restore CS0618 // Type or member is obsolete
    }
}
