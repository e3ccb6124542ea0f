/*
 * Defines the abstract base for arrow shapes. It fixes the shape group to Arrow, the layer type to
 * ArrowBaseShapeLayer and the plural and default display strings, and leaves the renderer type to
 * each concrete arrow. Initialize calls the base first and then overwrites name with
 * DefaultTypeName, so a subclass that overrides DefaultTypeName gets its own default name. The
 * constructors only forward to DrawingShape for the new, copy, XML and binary-serialization paths.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using Properties = Zaldaren.Design.Properties;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public abstract class ArrowBaseShape : DrawingShape
    {
        public abstract override Design.ShapeRendererType ShapeRendererType { get; }

        public override string PluralTriggerDescription
        {
            get
            {
                return Properties.Resources.TheArrows;
            }
        }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            name = DefaultTypeName;
        }

        protected override string DefaultTypeName
        {
            get
            {
                return Properties.Resources.Arrow;
            }
        }

        protected ArrowBaseShape():base()
        {
        }
        protected ArrowBaseShape(ArrowBaseShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }
        protected ArrowBaseShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
        {
        }

        public override ShapeGroup ShapeGroup { get { return ShapeGroup.Arrow; } }

        protected override Type LayerType
        {
            get { return typeof(ArrowBaseShapeLayer); }
        }

        // implement deserialization constructor
        protected ArrowBaseShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }// ArrowBaseShape(info, context)
    }
    public abstract class ArrowBaseShapeLayer : DrawingShapeLayer
    {
        protected ArrowBaseShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
