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
            bwActOpenUrl.Window = browserOptions.BrowserWindowType == BrowserWindowType.InPlayerWindow ? "_self" : "_blank";
            // Maximise maps to Special, AutoSize to Fit, and any other size to Custom.
            bwActOpenUrl.WndSize = browserOptions.BrowserWindowSize == BrowserWindowSize.Maximise ?
                eWindowSize.Special :
                browserOptions.BrowserWindowSize == BrowserWindowSize.AutoSize ?
                eWindowSize.Fit : eWindowSize.Custom;
            bwActOpenUrl.WndUseDefaultControls = browserOptions.BrowserControls == BrowserControls.Standard;
            // The location bar follows the same Standard rule as the default controls.
            bwActOpenUrl.WndLocation = browserOptions.BrowserControls == BrowserControls.Standard;
            // Only MinimalControls turns these features off; every other choice, not just
            // Standard, keeps them on.
            var toggleControls = browserOptions.BrowserControls != BrowserControls.MinimalControls;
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
