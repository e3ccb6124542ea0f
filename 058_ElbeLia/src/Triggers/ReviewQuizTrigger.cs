/*
 * Defines a serializable, editable trigger that starts a quiz review when clicked. Unlike the
 * reset and submit triggers, its name comes from the caller. The slide Guid sits in its custom
 * action data and can be changed through a quiz hyperlink, and the trigger can be copied, read
 * from XML or rebuilt through runtime serialization.
 */
using Zaldaren;
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using System.Drawing;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers
{
    [Serializable]
    public sealed class ReviewQuizTrigger : Trigger, IReviewQuizTrigger
    {
        public const string LocalName = "reviewQuizTrig";

        /// <summary>
        /// The name goes straight to the base trigger; the slide Guid is used only for the custom
        /// action data.
        /// </summary>
        public ReviewQuizTrigger(string name, Guid slideGuid)
            : base(name, TriggerType.InternalEditable)
        {
            Data.Action = Action.ReviewQuizSL;
            Data.OnStringEvent = "OnClick";
            // Replaces any custom action data with the slide Guid and the matching action name.
            Data.CustomActionData = new CustomActionData(slideGuid, "ReviewQuizSL");
        }

        public ReviewQuizTrigger(ReviewQuizTrigger other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public ReviewQuizTrigger(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        /// <summary>
        /// Used by the runtime serializer during deserialization through SerializationInfo.
        /// </summary>
        private ReviewQuizTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override XName XName
        {
            get { return LocalName; }
        }

        /// <summary>
        /// The hyperlink edits the "Guid" property; TriggerQuizHyperlinkBase.Save writes the chosen
        /// slide's Guid.
        /// </summary>
        protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
        {
            AddHyperlink(hyperlinks, new TriggerQuizReviewHyperlink(this, "Guid", rect, text));
        }
    }
}
