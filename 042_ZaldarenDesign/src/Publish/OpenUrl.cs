using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Enums;

namespace Zaldaren.Design.Publish
{
    public static class OpenUrl
    {
        public static void Populate(bwActOpenUrl bwActOpenUrl, IBrowserOptions browserOptions)
        {
            // The in-player window opens in the same frame; every other type opens a new one.
            bwActOpenUrl.Window = browserOptions.BrowserWindowType == BrowserWindowType.Current ? "_self" : "_blank";
            // Full screen maps to fullscreen, Default to defaultsize, and any other size to custom.
            bwActOpenUrl.WndSize = browserOptions.BrowserWindowSize == BrowserWindowSize.FullScreen ?
                eWindowSize.fullscreen :
                browserOptions.BrowserWindowSize == BrowserWindowSize.Default ?
                eWindowSize.defaultsize : eWindowSize.custom;
            bwActOpenUrl.WndUseDefaultControls = browserOptions.BrowserControls == BrowserControls.Default;
            // The location bar follows the same Default rule as the default controls.
            bwActOpenUrl.WndLocation = browserOptions.BrowserControls == BrowserControls.Default;
            // Only NoControls turns these features off; every other choice, not just
            // Default, keeps them on.
            var toggleControls = browserOptions.BrowserControls != BrowserControls.NoControls;
            bwActOpenUrl.WndMenubar = toggleControls;
            bwActOpenUrl.WndResizable = toggleControls;
            bwActOpenUrl.WndToolbar = toggleControls;
            bwActOpenUrl.WndScrollbar = toggleControls;
            bwActOpenUrl.WndStatus = toggleControls;
            // Width and height are copied only for Custom; otherwise the action keeps whatever
            // values it already held.
            if (browserOptions.BrowserWindowSize == BrowserWindowSize.Custom)
            {
                bwActOpenUrl.WndWidth = browserOptions.CustomWindowSize.Width;
                bwActOpenUrl.WndHeight = browserOptions.CustomWindowSize.Height;
            }
        }
    }
}
