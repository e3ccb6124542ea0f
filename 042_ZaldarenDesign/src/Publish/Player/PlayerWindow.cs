/*
 * Builds the player window objects used in publishing. CreateWindow sizes a plain window from the
 * content size, and CreateLightBox sizes a centered lightbox from the player data's scale and
 * margins.
 */
using System;
using System.Drawing;

namespace Zaldaren.Design.Publish.Player;

public static class PlayerWindow
{
    public const string DefaultLinkId = "StoryWindow";
    public const string DefaultLightBoxId = "StoryPopup";

    /// <summary>
    /// Used when publishing with playback controls
    /// </summary>
    public const string DefaultLightBoxWithControlsId = "StoryPopupControls";


    public static Zaldaren.Bridgewater.Player.Windows.bwWindow CreateWindow(string windowId, string windowLinkId, Size contentSize)
    {
        // Keeps a 40-pixel border but caps the size at 420 by 210. For example, 800 by 600 content
        // gives 420 by 210, while 300 by 200 gives 260 by 160.
        var width = Math.Min(contentSize.Width - 40, 420);
        var height = Math.Min(contentSize.Height - 40, 210);

        return new Zaldaren.Bridgewater.Player.Windows.bwWindow(
            windowId,
            windowLinkId,
            width,
            height);
    }

    public static Zaldaren.Bridgewater.Player.Windows.bwWindow CreateLightBox(IPlayerData playerData, string windowId, string windowLinkId, Size contentSize, bool includeControls)
    {
        var margins = playerData.GetLightBoxMargins(includeControls);
        var scale = playerData.GetLightBoxScale(includeControls);

        // The cast truncates the scaled size before the margins are added. For example, a scale of
        // 0.5 on a width of 801 with 10 plus 10 margins gives 400 + 20 = 420.
        var width = (int)(contentSize.Width * scale) + margins.Left + margins.Right;
        var height = (int)(contentSize.Height * scale) + margins.Top + margins.Bottom;

        return new Zaldaren.Bridgewater.Player.Windows.bwWindow(windowId, windowLinkId,
            width, height, Zaldaren.Bridgewater.Player.Windows.eAlign.center
            , Zaldaren.Bridgewater.Player.eVAlign.center
            , Zaldaren.Bridgewater.Player.Windows.eAlignTo.player);
    }
}
