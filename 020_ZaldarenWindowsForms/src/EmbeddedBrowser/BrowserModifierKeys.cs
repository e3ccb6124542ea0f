using System;
namespace Zaldaren.Windows.Forms.EmbeddedBrowser
{
    /// <summary>Specifies the modifier keys. </summary>
    [Flags]
    public enum BrowserModifierKeys
    {
        /// <summary>Specifies no modifier keys.</summary>
        None = 0,
        /// <summary>Specifies the ALT key.</summary>
        Alt = 1,
        /// <summary>Specifies the CTRL key.</summary>
        Ctrl = 2,
        /// <summary>The CTRL key, under its other name.</summary>
        Control = Ctrl,
        /// <summary>Specifies the SHIFT key.</summary>
        Shift = 4,
    }
}
