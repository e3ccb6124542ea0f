/*
 * Maps each PlaceholderButton value to the text, icon and placeholder kind that go with it,
 * through three parallel switch statements that must be kept in step when a button value is added.
 * PlaceholderLayer uses these extensions in three places: the tooltip of the hovered button, the
 * icon drawn for each toolbar button, and the PlaceholderType passed to Project.AddContent when a
 * button is clicked. None is the only value that maps to neutral results: an empty string,
 * default(StockImages) and PlaceholderType.Content. Any value not listed in a switch throws
 * ArgumentOutOfRangeException instead of falling back.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal static class PlaceholderButtonInfo
    {
        /// <summary>
        /// Returns exactly the same string as GetToolTip, because both delegate to GetValue, so a
        /// description and a tooltip for one button can't differ.
        /// </summary>
        public static string GetDescription(this PlaceholderButton placeholderButton)
        {
            return GetValue(placeholderButton);
        }

        /// <summary>
        /// PlaceholderLayer.Tooltip calls this with the currently hovered button, so when no button
        /// is hovered (None) the tooltip is an empty string.
        /// </summary>
        public static string GetToolTip(this PlaceholderButton placeholderButton)
        {
            return GetValue(placeholderButton);
        }

        /// <summary>
        /// Resolves the localized tooltip resource for a button; every named value except None
        /// returns a resource string, and an unlisted value throws.
        /// </summary>
        private static string GetValue(this PlaceholderButton placeholderButton)
        {
            switch (placeholderButton)
            {
                // None returns an empty string rather than throwing, which keeps the tooltip blank
                // when the mouse is not over any button.
                case PlaceholderButton.None:
                    return string.Empty;
                case PlaceholderButton.Picture:
                    return Resources.InsertPictureFromFileTooltip;
                case PlaceholderButton.Character:
                    return Resources.InsertCharacterToolTip;
                case PlaceholderButton.Text:
                    return Resources.InsertTextToolTip;
                case PlaceholderButton.Movie:
                    return Resources.InsertMovieToolTip;
                case PlaceholderButton.Flash:
                    return Resources.InsertFlashToolTip;
                case PlaceholderButton.WebObject:
                    return Resources.InsertWebObjectToolTip2;
                case PlaceholderButton.StockPhoto:
                    return Resources.InsertStockPhotoPlaceholderTooltip;
                case PlaceholderButton.StockVideo:
                    return Resources.InsertStockVideoPlaceholderTooltip;
                case PlaceholderButton.StockMedia:
                    return Resources.InsertStockMediaPlaceholderTooltip;
                case PlaceholderButton.AiPicture:
                    return Resources.InsertAiImagePlaceholderTooltip;
                case PlaceholderButton.MediaLibrary:
                    return Resources.InsertMediaLibraryPlaceholderTooltip;
                case PlaceholderButton.AiText:
                    return Resources.InsertAiTextPlaceholderTooltip;
                case PlaceholderButton.AiAvatar:
                    return Resources.InsertAiAvatarPlaceholderTooltip;
                default:
                    throw new ArgumentOutOfRangeException(nameof(placeholderButton));
            }

        }

        /// <summary>
        /// Picks the stock icon that PlaceholderLayer.DrawButtonImage loads through
        /// StockResources.GetImage for each toolbar button.
        /// </summary>
        public static StockImages GetStockImage(this PlaceholderButton placeholderButton)
        {
            switch (placeholderButton)
            {
                // None has no icon of its own and yields the enum's default value.
                case PlaceholderButton.None:
                    return default(StockImages);
                case PlaceholderButton.Picture:
                    return StockImages.Icons600_190_ImageStock;
                case PlaceholderButton.Character:
                    return StockImages.Icons600_309_CharacterStock;
                case PlaceholderButton.Text:
                    return StockImages.Icons600_157_TextInsertStock;
                case PlaceholderButton.Movie:
                    return StockImages.Icons600_177_MovieStock;
                case PlaceholderButton.Flash:
                    return StockImages.Icons600_183_FlashStock;
                case PlaceholderButton.WebObject:
                    return StockImages.Icons600_123_WebObject;
                case PlaceholderButton.StockPhoto:
                    return StockImages.Icons600_311_StockPhotoAdded;
                case PlaceholderButton.StockVideo:
                    return StockImages.Icons600_312_StockMovieAdded;
                case PlaceholderButton.StockMedia:
                    return StockImages.Icons600_310_StockMediaAdded;
                case PlaceholderButton.AiPicture:
                    return StockImages.icons600_012_shape_AddImage;
                case PlaceholderButton.MediaLibrary:
                    return StockImages.Icons600_273_MediaGalleryInserted2;
                case PlaceholderButton.AiText:
                    return StockImages.icons600_018_sizzleReel_insertOutline;
                case PlaceholderButton.AiAvatar:
                    return StockImages.icons600_006_shape_InsertAI_Avatar;
                default:
                    throw new ArgumentOutOfRangeException(nameof(placeholderButton));
            }

        }

        /// <summary>
        /// Translates a clicked button into the kind of content to create;
        /// PlaceholderLayer.OnMouseUp passes the result to Project.AddContent.
        /// </summary>
        public static PlaceholderType GetPlaceholderType(this PlaceholderButton placeholderButton)
        {
            switch (placeholderButton)
            {
                // None maps to the generic Content kind instead of throwing.
                case PlaceholderButton.None:
                    return PlaceholderType.Content;
                case PlaceholderButton.Picture:
                    return PlaceholderType.Picture;
                case PlaceholderButton.Character:
                    return PlaceholderType.Character;
                // The Text button is the one case whose PlaceholderType name differs from the
                // button name: it creates a Body placeholder.
                case PlaceholderButton.Text:
                    return PlaceholderType.Body;
                case PlaceholderButton.Movie:
                    return PlaceholderType.Movie;
                case PlaceholderButton.Flash:
                    return PlaceholderType.Flash;
                case PlaceholderButton.WebObject:
                    return PlaceholderType.WebObject;
                case PlaceholderButton.StockPhoto:
                    return PlaceholderType.StockPhoto;
                case PlaceholderButton.StockVideo:
                    return PlaceholderType.StockVideo;
                case PlaceholderButton.StockMedia:
                    return PlaceholderType.StockMedia;
                case PlaceholderButton.AiPicture:
                    return PlaceholderType.AiPicture;
                case PlaceholderButton.MediaLibrary:
                    return PlaceholderType.MediaLibrary;
                case PlaceholderButton.AiText:
                    return PlaceholderType.AiText;
                case PlaceholderButton.AiAvatar:
                    return PlaceholderType.AiAvatar;
                default:
                    throw new ArgumentOutOfRangeException(nameof(placeholderButton));
            }
        }
    }
}
