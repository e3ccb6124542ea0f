/*
 * Defines a serializable click trigger that prints quiz results. It keeps the quiz Guid and a flag
 * for asking for the user's name in its custom action data, and it offers a hyperlink for picking
 * the quiz. Besides the Guid constructor, it can be copied, read from XML or rebuilt through
 * runtime serialization.
 */
using Zaldaren;
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using Zaldaren.Properties;
using System.Drawing;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers
{
    [Serializable]
    public sealed class PrintQuizResultsTrigger : Trigger, IPrintQuizResultsTrigger
    {
        public const string LocalName = "printResultsTrig";

        protected override XName XName
        {
            get { return LocalName; }
        }

        /// <summary>
        /// Kept in the custom action data, so it is saved and copied along with the trigger data.
        /// </summary>
        public bool PromptForUserName
        {
            get { return this.Data.CustomActionData.BoolData; }
            set { this.Data.CustomActionData.BoolData = value; }
        }

        /// <summary>
        /// Unlike the other quiz triggers here, the name is empty and the type is Click rather than
        /// InternalEditable.
        /// </summary>
        public PrintQuizResultsTrigger(Guid quizGuid)
            : base(string.Empty, TriggerType.Click)
        {
            Data.Action = Action.PrintQuizResultsSL;
            Data.OnStringEvent = "OnClick";
            // Replaces any custom action data with one holding the quiz Guid and the action name;
            // the boolean flag starts at whatever CustomActionData defaults to.
            Data.CustomActionData = new CustomActionData(quizGuid, "PrintQuizResultsSL");
        }

        public PrintQuizResultsTrigger(PrintQuizResultsTrigger other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public PrintQuizResultsTrigger(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private PrintQuizResultsTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The "Guid" hyperlink lets the user choose another results slide; its Save writes the
        /// choice into CustomActionData.Guid.
        /// </summary>
        protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
        {
            AddHyperlink(hyperlinks, new TriggerQuizPrintHyperlink(this, "Guid", rect, text));
        }
    }
}
