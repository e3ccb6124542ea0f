/*
 * Sealed SWF layer that removes the rotation handle from its size handles.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes
{
    public sealed class SWFLayer : SWFBaseLayer
    {
        public SWFLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
			SizeHandles &= ~Handles.Rotation;
		}
	}
}
