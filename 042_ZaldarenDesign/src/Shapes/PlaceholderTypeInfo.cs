/*
 * Extension methods map each PlaceholderType value to a localized display string and to a stock
 * image, each through its own switch expression. Both switches throw ArgumentOutOfRangeException
 * for any value they do not list, so a new enum member needs a case in both methods or callers of
 * either will fail at run time.
 */
using Zaldaren.Enums;
using Zaldaren.Resources.Properties;
using System;


namespace Zaldaren.Design.Shapes;

internal static class PlaceholderTypeInfo
{
    /// <summary>
    /// Returns the resource string for the member, for example the Decision member returns the
    /// Decision resource text; the text comes from the resource class, so it follows whatever
    /// localization that class applies.
    /// </summary>
    public static string GetDescription(this PlaceholderType placeholderType)
    {
        return placeholderType switch
        {
            PlaceholderType.None => Zaldaren.Resources.Properties.Resources.None,
            PlaceholderType.Title => Properties.Resources.Title,
            PlaceholderType.Subtitle => Properties.Resources.Subtitle,
            PlaceholderType.Body => Properties.Resources.Body,
            PlaceholderType.AndContent => Properties.Resources.AndContent,
            PlaceholderType.AndText => Properties.Resources.AndText,
            PlaceholderType.AndPicture => Properties.Resources.AndPicture,
            PlaceholderType.AndCharacter => Properties.Resources.AndCharacter,
            PlaceholderType.AndMovie => Properties.Resources.AndMovie,
            PlaceholderType.AndFlash => Properties.Resources.AndFlash,
            PlaceholderType.AndWebObject => Properties.Resources.AndWebObject,
            PlaceholderType.Decision => Properties.Resources.Decision,
            PlaceholderType.Custom => Properties.Resources.Custom,
            _ => throw new ArgumentOutOfRangeException(nameof(placeholderType))
        };
    }

    /// <summary>
    /// Only the seven "And" members get a distinct image: AndContent and AndCharacter map to swap
    /// images, the rest to replace images. None, Title, Subtitle, Body, Decision and Custom all
    /// return StockImages.None, so callers receive a no-image value for those rather than an
    /// exception.
    /// </summary>
    internal static Zaldaren.Resources.StockImages GetImage(this PlaceholderType placeholderType)
    {
        return placeholderType switch
        {
            PlaceholderType.None => Zaldaren.Resources.StockImages.None,
            PlaceholderType.Title => Zaldaren.Resources.StockImages.None,
            PlaceholderType.Subtitle => Zaldaren.Resources.StockImages.None,
            PlaceholderType.Body => Zaldaren.Resources.StockImages.None,
            PlaceholderType.AndContent => Zaldaren.Resources.StockImages.SwapImage,
            PlaceholderType.AndText => Zaldaren.Resources.StockImages.ReplaceText,
            PlaceholderType.AndPicture => Zaldaren.Resources.StockImages.ReplacePicture,
            PlaceholderType.AndCharacter => Zaldaren.Resources.StockImages.SwapCharacter,
            PlaceholderType.AndMovie => Zaldaren.Resources.StockImages.ReplaceMovie,
            PlaceholderType.AndFlash => Zaldaren.Resources.StockImages.ReplaceFlash,
            PlaceholderType.AndWebObject => Zaldaren.Resources.StockImages.ReplaceWebObject,
            PlaceholderType.Decision => Zaldaren.Resources.StockImages.None,
            PlaceholderType.Custom => Zaldaren.Resources.StockImages.None,
            _ => throw new ArgumentOutOfRangeException(nameof(placeholderType))
        };
    }
}
