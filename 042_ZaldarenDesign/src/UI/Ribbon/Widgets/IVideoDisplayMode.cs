/*
 * Single settable VideoDisplayMode property.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public interface IVideoDisplayMode
    {
        VideoDisplayMode DisplayMode { get; set; }
    }
}
