/*
 * Builds a state's dial face appearance by wrapping the state and adornment in a DialFaceState and
 * returning its Appearance.
 */
using Zaldaren.Design;
using Zaldaren.Undo;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal class DialFaceStateAppearanceBuilder : IStateAppearanceBuilder
    {
        public IAppearance BuildAppearance(IShapeStateInfo shapeState,
	        ShapeStateAdornment adornment)
        {
	        var state = new DialFaceState(shapeState, adornment);
	        return state.Appearance;
        }
    }
}
