using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.DataModel.Slides
{
    /// <summary>
    /// Represents a slide shape container.
    /// </summary>
    [Serializable]
    public abstract class ShapeContainer<TModel> : SlideBase<TModel>, IShapeContainer, ISlidePage
        where TModel : ShapeContainerModel, new()
    {
        /// <summary>
        /// Gets the containing <see cref="Zaldaren.Design.DataModel.Slides.Scene" />.
        /// </summary>
        /// <value>The containing scene.</value>
        public abstract IScene Scene { get; }

        /// <inheritdoc />
        public virtual IShapeManager ActiveShapeManager => this;

        /// <inheritdoc />
        public virtual bool HasQuestionShapes => false;

        /// <inheritdoc />
        public virtual bool HasBackgroundShapes => false;

        /// <inheritdoc />
        protected override void OnChanged(System.EventArgs e)
        {
            // The container is marked dirty before base handlers run, so listeners of the change
            // already see it dirty.
            MakeDirty();
            base.OnChanged(e);
        }

        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnShapeMoved(ShapeMoveEventArgs e)
        {
            // While a selection is being dragged, the thumbnail is left alone rather than cleared
            // on every move step.
            if (!Shapes.Layers.MovingSelection)
            {
                ClearThumbnail(false);
            }
            base.OnShapeMoved(e);
        }

        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnSizeChanged(EventArgs e)
        {
            // A size change always makes the cached thumbnail out of date, so it is cleared before
            // base handling.
            ClearThumbnail(false);
            base.OnSizeChanged(e);
        }

        /// <inheritdoc />
        public override void MakeDirty(bool visualChange)
        {
            // Only a visual change reaches the base dirty handling; a non-visual one is passed
            // straight up.
            if (visualChange)
            {
                base.MakeDirty(visualChange);
            }
            // A container inside a scene forwards dirtiness to the scene with the same visual flag
            // and stops; without a scene it marks the project dirty, always as non-visual.
            if (Scene != null)
            {
                Scene.MakeDirty(visualChange);
                return;
            }
            Project?.MakeDirty(visualChange: false);
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
        }

        /// <inheritdoc />
        protected override void DisposeUnmanagedResources()
        {
            base.DisposeUnmanagedResources();
        }

        /// <inheritdoc />
        public override IShapeCollection ActiveShapes => ActiveShapeManager != null
            ? ActiveShapeManager.Shapes as IShapeCollection
            : base.Shapes;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeContainer{TModel}"/> class.
        /// </summary>
        protected ShapeContainer(TModel model) : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeContainer{TModel}"/> class.
        /// </summary>
        /// <param name="slides">The slide collection.</param>
        /// <param name="model">The model.</param>
        protected ShapeContainer(ISlideCollection slides, TModel model) : base(slides, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeContainer{TModel}"/> class from serialization information.
        /// </summary>
        /// <param name="info">The serialization information used to deserialize the object.</param>
        /// <param name="context">The context of the serialization process.</param>
        /// <remarks>
        /// This constructor is used by the serialization framework to intercept the deserialization process before 'OnDeserialization' is called.
        /// </remarks>
        protected ShapeContainer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override IImageContext GetImageContext()
        {
            return this;
        }

        public override void AddResizeableObjects(IResizeableService service)
        {
            base.AddResizeableObjects(service);
        }

        string ISlidePage.EditName
        {
            get => Name;
            set => Name = value;
        }

        string ISlidePage.DisplayName => DisplayName;

        /// <summary>
        /// The name is reported as not editable here, even though EditName has a setter that writes
        /// Name.
        /// </summary>
        bool ISlidePage.CanEditName => false;

        bool ISlidePage.IsPinned { get; set; }
    }
}
