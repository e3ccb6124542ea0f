/*
 * Creates a new SliderTrackState for each request and returns its Appearance, so adorned
 * appearances are rebuilt on every call.
 */
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Design;

    internal class SliderTrackStateAppearanceBuilder : IStateAppearanceBuilder
    {
        public IAppearance BuildAppearance(IShapeStateInfo shapeState, ShapeStateAdornment adornment)
        {
            SliderTrackState state = new SliderTrackState(shapeState, adornment);
            return state.Appearance;
        }
    }
}
