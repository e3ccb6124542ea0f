/*
 * Defines a crop region by its upper-left and lower-right points, creatable as an XElement.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Video.Encoding
{
    public interface IVideoCroppingWindow : IXElementCreator
    {
        System.Drawing.Point UpperLeft { get; set; }
        System.Drawing.Point LowerRight { get; set; }
        bool ContentEquals(object obj);
    }
}
