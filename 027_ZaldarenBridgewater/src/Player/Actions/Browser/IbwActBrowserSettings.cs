namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
    /// <summary>
    /// Settings which control a browser window
    /// </summary>
    public interface IbwActBrowserSettings
    {
        /// <summary>
        /// Settings for the browser window, including its size and chrome flags.
        /// </summary>
        string Url { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        bool WndStatus { get; set; }
        bool WndMenubar { get; set; }
        bool WndToolbar { get; set; }
    }
}
