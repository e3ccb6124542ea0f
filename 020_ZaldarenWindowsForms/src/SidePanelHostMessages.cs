/*
 * Message class reporting a side panel's location change, with settable docked and preview flags.
 */
namespace Zaldaren.Windows.Forms
{
    public static class SidePanelHostMessages
    {
        public sealed class LocationChanged
        {
            public bool IsDocked { get; set; }
            public bool IsPreview { get; set; }
        }
    }
}
