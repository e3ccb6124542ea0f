using Zaldaren.Enums;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>The stage's zoom menu entry that gives the selected zoom region the VeryFast zoom speed.</summary>
    public sealed class ZoomContextMenuVeryFastCommand : ZoomContextMenuSpeedCommand
    {
        internal ZoomContextMenuVeryFastCommand()
            : base(ZoomPanZoomSpeed.VeryFast, Resources.VeryFast)
        {
        }
    }
}
