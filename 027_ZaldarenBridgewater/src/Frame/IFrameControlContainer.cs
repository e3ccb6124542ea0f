/*
 * Contract for holding a list of controls and adding one by name.
 */
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Frame
{

    public interface IFrameControlContainer
    {
        bwControl AddControl(string name, bool enabled);
        List<bwControl> Controls { get; }
    }
}
