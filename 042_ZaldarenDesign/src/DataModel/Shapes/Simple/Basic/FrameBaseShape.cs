/*
 * Provides the abstract base for the check-mark, half-frame and L shapes in this folder. It
 * requires a FrameBaseShapeModel with a parameterless constructor, puts the shapes in the Shape
 * group, and gives defaults for name and layer type that subclasses may override. HalfFrameShape
 * keeps the FrameBaseShapeLayer default, while the others replace it.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Frame/rectangle
    /// </summary>
    [Serializable]
    public abstract class FrameBaseShape<TModel> : DrawingShape<TModel>
        where TModel : FrameBaseShapeModel, new()
    {
        /// <summary>
        /// After base setup, names the model with DefaultTypeName. Because that property is
        /// virtual, a subclass's override is what gets written.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected FrameBaseShape(TModel model)
            : base(model)
        {
        }

        protected FrameBaseShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        /// <summary>
        /// Fallback name used only by subclasses that do not override it.
        /// </summary>
        protected override string DefaultTypeName => Properties.Resources.Frame;

        protected override Type LayerType => typeof(FrameBaseShapeLayer);
    }
}
