/*
 * Keeps a shape's list of emphasis animations in step with its model collection and marks the
 * owning shape animations dirty whenever an item is inserted or removed. Child objects for model
 * items come from the shared class factory.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.DataModel.Collections;
using Zaldaren.Design.Animations;

namespace Zaldaren.Design.DataModel.Animations
{
    [Serializable]
    internal sealed class EmphasisAnimations : ModelCollectionBase<EmphasisAnimationsModel, EmphasisAnimationModel, IShapeEmphasisAnimation>,
        IEmphasisAnimationCollection
    {
        /// <summary>
        /// Must be set before any insert or remove, because both completion hooks call MakeDirty on
        /// it. The serialization constructor leaves it unset.
        /// </summary>
        internal IShapeAnimations ShapeAnimations { get; set; }

        public EmphasisAnimations(EmphasisAnimationsModel model, IShapeAnimations shapeAnimations) : base(model)
        {
            ShapeAnimations = shapeAnimations;
        }
        public EmphasisAnimations(SerializationInfo info, StreamingContext context) : base(info, context) { }


        protected override void OnInsertComplete(int index, IShapeEmphasisAnimation value)
        {
            base.OnInsertComplete(index, value);
            // The base hook runs first, then the owner is flagged as dirty; removal below follows
            // the same order.
            ShapeAnimations.MakeDirty();
        }

        protected override void OnRemoveComplete(int index, IShapeEmphasisAnimation value)
        {
            base.OnRemoveComplete(index, value);
            ShapeAnimations.MakeDirty();
        }

        protected override IShapeEmphasisAnimation CreateChildItem(EmphasisAnimationModel childModel)
        {
            return Instances.ClassFactory.CreateEmphasisAnimation(childModel);
        }

    }
}
