/*
 * Player browser-window options: browser and player size, a separate modern player size,
 * upscaling, new window, controls, resizing and page color.
 */
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerBrowserSettings
{
    BrowserSize BrowserSize { get; set; }
    PlayerSize PlayerSize { get; set; }
    PlayerSize ModernPlayerSize { get; set; }
    bool PreventUpscale { get; set; }
    bool NewWindow { get; set; }
    bool ShowControls { get; set; }
    bool AllowResize { get; set; }
    ThemeColor PageColor { get; set; }
}
