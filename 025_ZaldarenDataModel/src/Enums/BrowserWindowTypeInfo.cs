using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the BrowserWindowType values.
    /// </summary>
    public static class BrowserWindowTypeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this BrowserWindowType browserWindowType)
        {
            return browserWindowType switch
            {
                BrowserWindowType.Current => Resources.BrowserWindowTypeCurrent,
                BrowserWindowType.New => Resources.BrowserWindowTypeNew,
                _ => throw new ArgumentOutOfRangeException(nameof(browserWindowType))
            };
        }
    }
}
