/*
 * Exposes a Layers set and a flag saying whether one exists.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Timeline.Interfaces.Model
{
    public interface ITimeLayersProvider
    {
        bool HasTimeLayers { get; }

        Layers TimeLayers { get; }
    }
}
