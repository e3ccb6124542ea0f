/*
 * A sealed time layer that adds nothing of its own and passes its context straight to the base
 * layer.
 */
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Timeline.Model;

public sealed class FixedDurationTimeLayer : TimeLayer
{
	public FixedDurationTimeLayer(ITimeLayerContext context) : base(context)
	{
	}
}
