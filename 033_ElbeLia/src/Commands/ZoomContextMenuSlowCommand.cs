using Zaldaren.Enums;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>The stage's zoom menu entry that gives the selected zoom region the Slow zoom speed.</summary>
    public sealed class ZoomContextMenuSlowCommand : ZoomContextMenuSpeedCommand
    {
        internal ZoomContextMenuSlowCommand()
            : base(ZoomPanZoomSpeed.Slow, Resources.Slow)
        {
        }
    }
}
