/*
 * Defines a start and end pair, creatable as an XElement, with a content comparison.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Video.Encoding
{
    public interface IVideoTimeSlice : IXElementCreator
    {
        int Start { get; set; }
        int End { get; set; }
        bool ContentEquals(object obj);
    }
}
