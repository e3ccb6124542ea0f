/*
 * Shape state for check boxes. When it copies from another state, it also copies the button
 * appearance from that state's default shape to its own. The extra copy happens only when the
 * source is also a check-box state and both default shapes are check-box shapes.
 */
namespace Zaldaren.Design.DataModel.Shapes.Simple.Buttons
{
    using System;
    using System.Runtime.Serialization;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple.Buttons;

    [Serializable]
    internal sealed class CheckBoxShapeState : ShapeState<CheckBoxShapeStateModel>
    {
        internal CheckBoxShapeState(IShapeStates states, CheckBoxShapeStateModel model, bool createDefaultShape = false) : base(states, model, createDefaultShape) { }

        private CheckBoxShapeState(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
  
        /// <summary>
        /// If any of the three type checks fails, only the base copy takes effect and no error is
        /// raised.
        /// </summary>
        public override void CopyFromState(IShapeState shapeState, bool newState)
        {
            // Must call base!!
            base.CopyFromState(shapeState, newState);

            if (shapeState is CheckBoxShapeState other)
            {
                if (other.DefaultShape is ICheckBoxShape sourceButton)
                {
                    if (DefaultShape is ICheckBoxShape destinationButton)
                    {
                        // The appearance goes from the source state's default shape into this
                        // state's default shape, not the other way round.
                        destinationButton.CopyButtonAppearance(sourceButton);
                    }
                }
            }
        }
    }
}
