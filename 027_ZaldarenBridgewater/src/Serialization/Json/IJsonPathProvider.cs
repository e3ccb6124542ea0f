/*
 * Supplies WPF path geometry: a segment collection plus the point it starts from.
 */
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IJsonPathProvider
    {
        PathSegmentCollection GetPathSegmentCollection();

        Point GetStartPoint();
    }
}
