/*
 * Defines a serializable, editable trigger that resets a quiz when clicked. The target slide Guid
 * sits in its custom action data and can be changed through a quiz hyperlink. Besides the Guid
 * constructor, it can be copied, read from XML or rebuilt through runtime serialization.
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
    public sealed class ResetQuizTrigger : Trigger, IResetQuizTrigger
    {
        public const string LocalName = "resetQuizTrig";

        protected override XName XName
        {
            get { return LocalName; }
        }

        public ResetQuizTrigger(Guid slideGuid)
            : base("ResetQuiz", TriggerType.InternalEditable)
        {
            // Action, event and custom data together select the reset behaviour; the action name
            // string matches the action.
            Data.Action = Action.ResetQuizSL;
            Data.OnStringEvent = "OnClick";
            // Any custom action data already present is replaced.
            Data.CustomActionData = new CustomActionData(slideGuid, "ResetQuizSL");
        }

        /// <summary>
        /// Copy constructor; copyOptions decide in the base what is duplicated.
        /// </summary>
        public ResetQuizTrigger(ResetQuizTrigger other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public ResetQuizTrigger(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private ResetQuizTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Lists scenes and their results slides; saving stores the chosen slide's Guid.
        /// </summary>
        protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
        {
            AddHyperlink(hyperlinks, new TriggerQuizResetHyperlink(this, "Guid", rect, text));
        }
    }
}
