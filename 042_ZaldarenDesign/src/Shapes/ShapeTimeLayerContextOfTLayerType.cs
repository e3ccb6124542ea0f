/*
 * Generic base that reports a concrete layer type through its type argument while inheriting the
 * localized start time, duration and visibility handling. Each constructor forwards to the
 * matching base constructor, so copy, XML and binary paths stay open to subclasses.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using System;
using System.Runtime.Serialization;


namespace Zaldaren.Design.Shapes
{
	[Serializable]
    public abstract class ShapeTimeLayerContext<TLayerType> : ShapeTimeLayerContext
    where TLayerType : TimeLayer
    {
        protected ShapeTimeLayerContext() { }
        protected ShapeTimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts) { }
        protected ShapeTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration) : base(contexts, startTime, duration) { }
        protected ShapeTimeLayerContext(ShapeTimeLayerContext other, CopyOptions copyOptions) : base(other, copyOptions) { }
        protected ShapeTimeLayerContext(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context) { }
        protected ShapeTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region Serialization
        /// <summary>
        /// Adds no serialized entries of its own and returns true only when the base consumed the
        /// entry, so unrecognized entries still report false.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Replaces the base value typeof(TimeLayer) with the type argument, which the where clause
        /// limits to TimeLayer or a subclass.
        /// </summary>
        public override Type LayerType => typeof(TLayerType);

        #endregion
    }

}
