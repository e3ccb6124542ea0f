using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the BrowserControls values.
    /// </summary>
    public static class BrowserControlsInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this BrowserControls browserControls)
        {
            return browserControls switch
            {
                BrowserControls.Default => Resources.BrowserControlsDefault,
                BrowserControls.NoControls => Resources.BrowserControlsNoControls,
                _ => throw new ArgumentOutOfRangeException(nameof(browserControls))
            };
        }
    }
}
