using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the BrowserWindowSize values.
    /// </summary>
    public static class BrowserWindowSizeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this BrowserWindowSize browserWindowSize)
        {
            return browserWindowSize switch
            {
                BrowserWindowSize.Default => Resources.BrowserWindowSizeDefault,
                BrowserWindowSize.FullScreen => Resources.BrowserWindowSizeFullScreen,
                BrowserWindowSize.Custom => Resources.BrowserWindowSizeCustom,
                _ => throw new ArgumentOutOfRangeException(nameof(browserWindowSize))
            };
        }
    }
}
