using System.Xml.Serialization;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player;

internal static class BrowserSizeInfo
{
    /// <summary>
    /// Throws for any BrowserSize other than Optimal or Fill.
    /// </summary>
    public static string GetDescription(this BrowserSize browserSize)
    {
        return browserSize switch
        {
            BrowserSize.Optimal => Resources.BrowserSizeOptimal
        ,
            BrowserSize.Fill => Resources.BrowserSizeFill
        ,
            _ => throw new ArgumentOutOfRangeException(nameof(browserSize))
        };
    }
}
