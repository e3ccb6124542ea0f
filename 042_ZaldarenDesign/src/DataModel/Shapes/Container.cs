/*
 * Abstract base for container shapes built on a ContainerShapeModel. These shapes report
 * themselves as non-visual, and they refuse shape-type changes, deletion, states, showing and
 * publishing. They use ContainerLayer as their layer type. On initialisation the model is named
 * with the SlideLayer resource and sized 10 by 10. The explicit IShape.AddHistory forwards to the
 * inherited AddHistory.
 */
#nullable enable
namespace Zaldaren.Design.DataModel.Shapes
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using Zaldaren.Design.Ai;
    using Zaldaren.Design.ErrorList.Issues;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Globalization;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.Design.Accessibility;

    /// <summary>
    /// Base class for any <see cref="IShape"/> which in terms of <see cref="ShapeType"/>, is identified as a container
    /// </summary>
    [Serializable]
    public abstract class Container<TModel> : Zaldaren.Design.DataModel.Shapes.Shape<TModel>, IContainer
        where TModel : ContainerShapeModel, new()
    {
        /// <inheritdoc/>
        protected Container(TModel model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        protected Container(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        /// <inheritdoc/>
        public override bool IsNonVisual => true;

        /// <inheritdoc/>
        public override bool CanChangeShapeType => false;

        /// <inheritdoc/>
        public override bool CanDelete => false;

        /// <inheritdoc/>
        protected override Type LayerType => typeof(ContainerLayer);

        /// <inheritdoc/>
        public override bool SupportsStates => false;

        /// <inheritdoc/>
        protected override void InitializeShape()
        {
            // Base initialisation runs first, so the name and size assigned below are the last
            // values written.
            base.InitializeShape();

            Model.Name = Resources.SlideLayer;
            Size = new SizeF(10, 10);
        }

        /// <inheritdoc/>
        public override bool CanShow => false;

        /// <inheritdoc/>
        public override bool CanPublish => false;

        /// <summary>
        /// Explicit interface implementation, so callers holding the shape as IShape reach the
        /// inherited AddHistory with the same action name.
        /// </summary>
        void IShape.AddHistory(String actionName)
        {
            AddHistory(actionName);
        }
    }
}
