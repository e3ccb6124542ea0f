/*
 * Defines a serializable, editable trigger that jumps to a given slide when clicked. Besides
 * creating it from a slide Guid, it can be copied, read from XML or rebuilt through runtime
 * serialization, and it writes itself under its own element name.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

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
    public sealed class GotoFirstSlideInQuizTrigger : Trigger, IGotoFirstSlideInQuizTrigger
    {
        public const string LocalName = "gotoFirstInQuizTrig";

        public GotoFirstSlideInQuizTrigger(Guid slideGuid)
            : base("GotoFirst", TriggerType.InternalEditable)
        {
            // A specific jump to the slide whose Guid is stored below, fired by the click event.
            Data.Action = Action.jumpToSlide;
            Data.ActionSubType = ActionSubType.Specific;
            Data.OnStringEvent = "OnClick";
            Data.JumpToSlideGuid = slideGuid;
        }

        /// <summary>
        /// Copy constructor; what is copied is set by copyOptions and handled by the base.
        /// </summary>
        public GotoFirstSlideInQuizTrigger(GotoFirstSlideInQuizTrigger other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public GotoFirstSlideInQuizTrigger(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        /// <summary>
        /// Used by the runtime serializer when the type is deserialized through SerializationInfo.
        /// </summary>
        private GotoFirstSlideInQuizTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Element name this trigger is written and recognised under in XML.
        /// </summary>
        protected override XName XName
        {
            get { return LocalName; }
        }
    }
}
