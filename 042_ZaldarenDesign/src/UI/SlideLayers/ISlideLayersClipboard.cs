/*
 * Exposes a read-only clipboard context for slide layers.
 */
using Zaldaren.Model;

namespace Zaldaren.Design.UI.SlideLayers
{
    public interface ISlideLayersClipboard
    {
        IClipboard ClipboardContext { get; }
    }
}
