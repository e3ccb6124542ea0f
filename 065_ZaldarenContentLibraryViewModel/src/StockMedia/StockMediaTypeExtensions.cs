/*
 * Maps each stock media type to the localized strings the browser shows for it, one method per
 * kind of text, all read from the resources class. Every mapping handles exactly Photo,
 * Illustration, Icon and Video. Any other value, including an integer cast to the enum, throws
 * ArgumentOutOfRangeException carrying that value. A new enum member therefore has to be added to
 * every switch here, or the first lookup for it throws. ToDisplayNameTuples builds on the plural
 * names to pair each type with its label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia
{
    using Properties = Zaldaren.ContentLibrary.Resources.Properties;

    public static class StockMediaTypeExtensions
    {
        /// <summary>
        /// Plural label for the type; Photo gives the Photos resource, and ToDisplayNameTuples uses
        /// this for lists of types.
        /// </summary>
        public static string GetPluralDisplayName(this StockMediaType stockMediaType)
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                    return Properties.Resources.Photos;
                case StockMediaType.Illustration:
                    return Properties.Resources.Illustrations;
                case StockMediaType.Icon:
                    return Properties.Resources.Icons;
                case StockMediaType.Video:
                    return Properties.Resources.Videos;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stockMediaType), stockMediaType, null);
            }
        }

        /// <summary>
        /// Returns the lower-case singular resource for each type, for example IconLowerCase for
        /// Icon, not a capitalized name.
        /// </summary>
        public static string GetSingularDisplayName(this StockMediaType stockMediaType)
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                    return Properties.Resources.PhotoLowerCase;
                case StockMediaType.Illustration:
                    return Properties.Resources.IllustrationLowerCase;
                case StockMediaType.Icon:
                    return Properties.Resources.IconLowerCase;
                case StockMediaType.Video:
                    return Properties.Resources.VideoLowerCase;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stockMediaType), stockMediaType, null);
            }
        }

        /// <summary>
        /// Returns the search caption resource for the type; for example, Video gives
        /// SearchStockVideos.
        /// </summary>
        public static string GetBrowserCaption(this StockMediaType stockMediaType)
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                    return Properties.Resources.SearchStockPhotos;
                case StockMediaType.Illustration:
                    return Properties.Resources.SearchStockIllustrations;
                case StockMediaType.Icon:
                    return Properties.Resources.SearchStockIcons;
                case StockMediaType.Video:
                    return Properties.Resources.SearchStockVideos;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stockMediaType), stockMediaType, null);
            }
        }

        /// <summary>
        /// Returns the insert tooltip resource for the type; for example, Icon gives
        /// InsertStockIconsToolTip.
        /// </summary>
        public static string GetToolTip(this StockMediaType stockMediaType)
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                    return Properties.Resources.InsertStockPhotosToolTip;
                case StockMediaType.Illustration:
                    return Properties.Resources.InsertStockIllustrationsToolTip;
                case StockMediaType.Icon:
                    return Properties.Resources.InsertStockIconsToolTip;
                case StockMediaType.Video:
                    return Properties.Resources.InsertStockVideosToolTip;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stockMediaType), stockMediaType, null);
            }
        }

        /// <summary>
        /// Returns the message for selected items that were not downloaded; for example,
        /// Illustration gives TheSelectedIllustrationsWereNotDownloaded.
        /// </summary>
        public static string GetDownloadFailedMessage(this StockMediaType stockMediaType)
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                    return Properties.Resources.TheSelectedPhotosWereNotDownloaded;
                case StockMediaType.Illustration:
                    return Properties.Resources.TheSelectedIllustrationsWereNotDownloaded;
                case StockMediaType.Icon:
                    return Properties.Resources.TheSelectedIconsWereNotDownloaded;
                case StockMediaType.Video:
                    return Properties.Resources.TheSelectedVideosWereNotDownloaded;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stockMediaType), stockMediaType, null);
            }
        }

        /// <summary>
        /// Returns a format string resource, not finished text, so callers still have to fill it
        /// in; for example, Photo gives DownloadingPhotoXofYFormat.
        /// </summary>
        public static string GetDownloadProgressFormat(this StockMediaType stockMediaType)
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                    return Properties.Resources.DownloadingPhotoXofYFormat;
                case StockMediaType.Illustration:
                    return Properties.Resources.DownloadingIllustrationXofYFormat;
                case StockMediaType.Icon:
                    return Properties.Resources.DownloadingIconXofYFormat;
                case StockMediaType.Video:
                    return Properties.Resources.DownloadingVideoXofYFormat;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stockMediaType), stockMediaType, null);
            }
        }

        /// <summary>
        /// Returns the caption resource shown while downloading; for example, Video gives
        /// DownloadingStockVideosCaption.
        /// </summary>
        public static string GetDownloadingCaption(this StockMediaType stockMediaType)
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                    return Properties.Resources.DownloadingStockPhotosCaption;
                case StockMediaType.Illustration:
                    return Properties.Resources.DownloadingStockIllustrationsCaption;
                case StockMediaType.Icon:
                    return Properties.Resources.DownloadingStockIconsCaption;
                case StockMediaType.Video:
                    return Properties.Resources.DownloadingStockVideosCaption;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stockMediaType), stockMediaType, null);
            }
        }

        /// <summary>
        /// Select is deferred, so an unsupported type throws from GetPluralDisplayName only when
        /// the result is enumerated, not when this method is called, and each enumeration builds
        /// new tuples.
        /// </summary>
        public static IEnumerable<Tuple<StockMediaType, string>> ToDisplayNameTuples(this IEnumerable<StockMediaType> stockMediaTypes)
        {
            return stockMediaTypes.Select(stockMediaType => new Tuple<StockMediaType, string>(stockMediaType, stockMediaType.GetPluralDisplayName()));
        }
    }
}
