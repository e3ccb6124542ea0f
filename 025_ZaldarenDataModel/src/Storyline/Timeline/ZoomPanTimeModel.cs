/*
 * A fixed time item under "panTime" that inherits the hidden and locked flags and the timing
 * children; it adds only a typed clone.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Timeline;

namespace Zaldaren.DataModel.Storyline.Timeline
{
    [Schema("panTime")]
    public sealed class ZoomPanTimeModel : FixedTimeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ZoomPanTimeModel>(deep);
        }
    }
}
