/*
 * Extension method that maps BrowserSize.Optimal and BrowserSize.Fill to their localized
 * description resources; any other value throws ArgumentOutOfRangeException.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player;

using Resources = Zaldaren.Design.Properties.Resources;

internal static class BrowserSizeInfo
{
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
