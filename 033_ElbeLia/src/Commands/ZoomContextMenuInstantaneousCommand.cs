using Zaldaren.Enums;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>The stage's zoom menu entry that gives the selected zoom region the Instantaneous zoom speed.</summary>
    public sealed class ZoomContextMenuInstantaneousCommand : ZoomContextMenuSpeedCommand
    {
        internal ZoomContextMenuInstantaneousCommand()
            : base(ZoomPanZoomSpeed.Instantaneous, Resources.Instantaneous)
        {
        }
    }
}
