/*
 * A JSON command that reports its bounds as a System.Drawing RectangleF.
 */
using System.Drawing;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IJsonCreateShapeCommand : IJsonCommand
    {
        RectangleF GetBounds();
    }
}
