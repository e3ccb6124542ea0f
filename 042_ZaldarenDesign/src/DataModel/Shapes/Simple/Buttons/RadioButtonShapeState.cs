/*
 * Shape state for radio buttons. When it copies from another state, it also copies the button
 * appearance from that state's default shape to its own. The extra copy happens only when the
 * source is also a radio-button state and both default shapes are radio-button shapes.
 */
namespace Zaldaren.Design.DataModel.Shapes.Simple.Buttons
{
    using System;
    using System.Runtime.Serialization;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple.Buttons;

    [Serializable]
    internal sealed class RadioButtonShapeState : ShapeState<RadioButtonShapeStateModel>
    {
        internal RadioButtonShapeState(IShapeStates states, RadioButtonShapeStateModel model, bool createDefaultShape = false) : base(states, model, createDefaultShape) { }

        private RadioButtonShapeState(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
      

        /// <summary>
        /// If the source is another kind of state, or either default shape is not a radio-button
        /// shape, only the base copy takes effect and nothing is thrown.
        /// </summary>
        public override void CopyFromState(IShapeState shapeState, bool newState)
        {
            // Must call base!!
            base.CopyFromState(shapeState, newState);

            if (shapeState is RadioButtonShapeState other)
            {
                if (other.DefaultShape is IRadioButtonShape sourceButton)
                {
                    if (DefaultShape is IRadioButtonShape destinationButton)
                    {
                        // The appearance flows from the source state's default shape into this
                        // state's default shape.
                        destinationButton.CopyButtonAppearance(sourceButton);
                    }
                }
            }
        }
    }
}
