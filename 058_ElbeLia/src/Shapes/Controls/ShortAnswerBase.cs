/*
 * Shared base for short-answer entry shapes: it names the shape, narrows the events the text entry
 * base offers, pairs the shape with a layer that adds corner resize handles, and registers an
 * Enter key-press event on the stage object once base setup is done. Its constructors only forward
 * to TextEntry.
 */
using MessagePack;
using Zaldaren;
using Zaldaren.Drawing.Imaging;
using System;
using System.Xml.Linq;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Forms;
using Zaldaren.Enums;
using Zaldaren.Globalization;

namespace ElbeLia.Shapes.Controls
{
    [Serializable]
    public abstract class ShortAnswerBase : TextEntry
    {
        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);

            name = ElbeLia.Properties.CaptureResources.Resources.ShortAnswer;
        }

        protected ShortAnswerBase()
        {
        }

        protected ShortAnswerBase(ShortAnswerBase other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        protected ShortAnswerBase(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected ShortAnswerBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Only narrows the base answer: OnClick, OnDoubleClick and OnRightClick are refused in any
        /// letter case, while every other event keeps the base result.
        /// </summary>
        public override bool SupportsEvent(string eventId)
        {
            var support = base.SupportsEvent(eventId);

            if (support)
            {
                if (string.Compare(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) == 0)
                    return false;

                if (string.Compare(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) == 0)
                    return false;
            }
            return support;
        }


        protected override Type LayerType
        {
            get
            {
                return typeof(ShortAnswerLayer);
            }
        }

        protected override void InitializeStageObject(InitializeStageObjectArgs args)
        {
			base.InitializeStageObject(args);

            // Added after base setup; Enter is the same key the answer triggers in ShortAnswer set
            // as OnKeyPressData.
            var action = new bwEvtKeyPressed((int)Keys.Enter);
            args.StageObject.AddEvent(action);
        }
    }

    public class ShortAnswerLayer : TextEntryLayer
    {
        public ShortAnswerLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape)
            : base(layers, shape)
        {
            // The |= adds corner handles to whatever handles the base layer set, keeping those.
            SizeHandles |= Handles.Corners;
        }
    }
}
