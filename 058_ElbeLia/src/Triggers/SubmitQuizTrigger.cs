/*
 * Defines a serializable, editable trigger that submits a quiz, fired on the OnStart event rather
 * than on a click. The slide Guid is put into its custom action data only when that data is empty.
 * The trigger offers a quiz hyperlink for changing the slide and can be copied, read from XML or
 * rebuilt through runtime serialization.
 */
using Zaldaren;
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Drawing;

using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers
{
    [Serializable]
    public sealed class SubmitQuizTrigger : Trigger, ISubmitQuizTrigger
    {
        public const string LocalName = "submitQuizTrig";

        protected override XName XName
        {
            get { return LocalName; }
        }

        public SubmitQuizTrigger(Guid slideGuid)
            : base("Submit", TriggerType.InternalEditable)
        {
            Data.Action = Action.SubmitQuizSL;
            // OnStart, unlike the OnClick used by the other quiz triggers.
            Data.OnStringEvent = "OnStart";

            // Custom action data already set by the base constructor is kept, and slideGuid is
            // then ignored.
            if (Data.CustomActionData.IsEmpty)
            {
                Data.CustomActionData = new CustomActionData(slideGuid, "SubmitQuizSL");
            }
        }

        /// <summary>
        /// Copy constructor; the base copies the data, including the custom action data, according
        /// to copyOptions.
        /// </summary>
        public SubmitQuizTrigger(SubmitQuizTrigger other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public SubmitQuizTrigger(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private SubmitQuizTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The "Guid" hyperlink's Save writes the picked slide's Guid into CustomActionData.Guid.
        /// </summary>
        protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
        {
            AddHyperlink(hyperlinks, new TriggerQuizSubmitHyperlink(this, "Guid", rect, text));
        }
    }
}
