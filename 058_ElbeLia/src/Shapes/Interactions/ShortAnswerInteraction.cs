/*
 * Declares the short-answer interaction as a text-entry interaction that differs only in identity:
 * the XML element name it is stored under, its default name and size, and its interaction type
 * values. Every constructor forwards to the base, so loading, copying and deserialization behave
 * as in TextEntryInteraction.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class ShortAnswerInteraction : TextEntryInteraction, IShortAnswerInteractionShape
    {
        public const string LocalName = "shortAnswerIntr";

        #region Implementation

        protected override XName XName
        {
            get { return ShortAnswerInteraction.LocalName; }
        }

        #endregion

        #region Constructor

        public ShortAnswerInteraction()
        {
        }

        public ShortAnswerInteraction(ShortAnswerInteraction other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public ShortAnswerInteraction(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private ShortAnswerInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Display Properties

        /// <summary>
        /// The default width is half the slide width, e.g. 480 on a 960-wide slide, and the height
        /// is fixed at 60.
        /// </summary>
        public override Size DefaultSize => new Size(this.Slide.Size.Width / 2, 60);

        protected override string DefaultName => CaptureResources.Resources.ShortAnswer;

        protected override string InteractionTypeId => "Short Answer";

        public override InteractionType InteractionType => InteractionType.ShortAnswer;

        #endregion
    }
}
