using Zaldaren.Enums;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>The stage's zoom menu entry that gives the selected zoom region the Fast zoom speed.</summary>
    public sealed class ZoomContextMenuFastCommand : ZoomContextMenuSpeedCommand
    {
        internal ZoomContextMenuFastCommand()
            : base(ZoomPanZoomSpeed.Fast, Resources.Fast)
        {
        }
    }
}
