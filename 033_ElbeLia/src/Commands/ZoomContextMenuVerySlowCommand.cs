using Zaldaren.Enums;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>The stage's zoom menu entry that gives the selected zoom region the VerySlow zoom speed.</summary>
    public sealed class ZoomContextMenuVerySlowCommand : ZoomContextMenuSpeedCommand
    {
        internal ZoomContextMenuVerySlowCommand()
            : base(ZoomPanZoomSpeed.VerySlow, Resources.VerySlow)
        {
        }
    }
}
