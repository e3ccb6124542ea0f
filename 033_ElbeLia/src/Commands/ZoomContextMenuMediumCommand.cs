using Zaldaren.Enums;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>The stage's zoom menu entry that gives the selected zoom region the Medium zoom speed.</summary>
    public sealed class ZoomContextMenuMediumCommand : ZoomContextMenuSpeedCommand
    {
        internal ZoomContextMenuMediumCommand()
            : base(ZoomPanZoomSpeed.Medium, Resources.Medium)
        {
        }
    }
}
