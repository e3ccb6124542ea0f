/*
 * Context for text box timeline layers. Every constructor passes straight through to
 * ShapeTimeLayerContext, LayerType names TextBoxTimeLayer as the layer this context describes, and
 * XName gives txtTmCtx as its XML element name.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model.Collections;

namespace Zaldaren.Design.Shapes
{

    [Serializable]
    public sealed class TextBoxTimeLayerContext : ShapeTimeLayerContext
    {

        public TextBoxTimeLayerContext(ITimeLayerContextCollection contexts)
          : base(contexts)
        {

        }

        public TextBoxTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration)
          : base(contexts, startTime, duration)
        {

        }

        public TextBoxTimeLayerContext(TextBoxTimeLayerContext other, CopyOptions copyOptions)
          : base(other, copyOptions)
        {

        }

        public override Type LayerType => typeof(TextBoxTimeLayer);



        public TextBoxTimeLayerContext(XElement xelement, IXContext context)
          : base(xelement, context)
        {

        }

        protected override XName XName => "txtTmCtx";

        /// <summary>
        /// Deserialization constructor used through the ISerializable pattern; the formatter
        /// reaches it by reflection even though it is private.
        /// </summary>
        private TextBoxTimeLayerContext(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {

        }

    }
}
