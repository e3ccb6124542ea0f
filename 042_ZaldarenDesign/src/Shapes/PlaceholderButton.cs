/*
 * Content kinds a placeholder can offer as buttons, from None through AiAvatar, with descriptions
 * from PlaceholderButtonInfo.
 */
using Zaldaren.Attributes;
namespace Zaldaren.Design.Shapes;

[LocalizableDescription(typeof(PlaceholderButtonInfo))]
internal enum PlaceholderButton
{
    None,
    Picture,
    Character,
    Text,
    Movie,
    Flash,
    WebObject,
    StockPhoto,
    StockVideo,
    StockMedia,
    AiPicture,
    MediaLibrary,
    AiText,
    AiAvatar
}
