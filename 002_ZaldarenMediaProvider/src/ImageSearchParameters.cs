using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// Contains image search parameters to help find images
    /// </summary>
    public sealed class ImageSearchParameters : GeneralSearchParameters
    {
        /// <summary>
        /// Google's expected API version
        /// </summary>
        public const string GoogleApiVersion = "1.0";

        /// <summary>
        /// Backing field
        /// </summary>
        private Color _imageColor;

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Gets or sets the user ip.
        /// </summary>
        public string UserIp { get; set; }

        /// <summary>
        /// Gets or sets the content type.
        /// </summary>
        public ImageContentType ContentType { get; set; }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>The type of the file.</value>
        public FileType FileType { get; set; }

        /// <summary>
        /// Gets or sets the safe filter.
        /// </summary>
        public FilterType Safe { get; set; }

        /// <summary>
        /// Gets or sets the usageRights filter.
        /// </summary>
        public UsageRightsFilter UsageRights { get; set; }

        /// <summary>
        /// Gets or sets the color of the image.
        /// </summary>
        /// <value>The color of the image.</value>
        public string ImageColor
        {
            get
            {
                // Only the colour name is kept, so reading returns whatever name Color.FromName
                // gave back, not the exact string that was assigned.
                return this._imageColor.Name;
            }
            set
            {
                // Color.FromName does not reject unknown names: a misspelt name gives a colour
                // with zero ARGB that still keeps the given name, so nothing fails here. An unset
                // colour returns the name "0".
                this._imageColor = Color.FromName(value);
            }
        }
        
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        public ImageSize Size { get; set; }

        /// <summary>
        /// Gets or sets the colorization.
        /// </summary>
        public Colorization Colorization { get; set; }

        /// <summary>
        /// Gets or sets the search site.
        /// </summary>
        /// <value>The search terms.</value>
        public string SearchSite { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSearchParameters" /> class.
        /// </summary>
        /// <param name="apiKey">The API key.</param>
        public ImageSearchParameters(string apiKey)
        {
            // The key can only be set here, so instances made with the parameterless constructor,
            // such as the one ImageResultCollection creates, keep a null Key.
            this.Key = apiKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSearchParameters"/> class.
        /// </summary>
        public ImageSearchParameters()
        {
        }
    }

    /// <summary>
    /// Defines the colorization option for Image Search
    /// </summary>
    public enum Colorization
    {
        /// <summary>
        /// Return either black-and-white or color images.
        /// </summary>
        All,
        /// <summary>
        /// Return black-and-white images.
        /// </summary>
        Gray,
        /// <summary>
        /// Return only color images.
        /// </summary>
        Color
    }

    /// <summary>
    /// Defines filetype bitwise flags for Image Search filtering
    /// </summary>
    [Flags]
    public enum FileType
    {
        /// <summary>
        /// Return images of any file type (default).
        /// </summary>
        Any,
        /// <summary>
        /// Return JPEG images.
        /// </summary>
        Jpg = 1,
        /// <summary>
        /// Return PNG images.
        /// </summary>
        Png = 2,
        /// <summary>
        /// Return BMP images.
        /// </summary>
        Bmp = 4,
        /// <summary>
        /// Return GIF images.
        /// </summary>
        Gif = 8
    }

    /// <summary>
    /// Defines the filter option for SafeSearch results.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// No filtering is performed.
        /// </summary>
        Off,

        /// <summary>
        /// Filter out pornographic images.
        /// </summary>
        Moderate,

        /// <summary>
        /// Filter out pornographic images and text.
        /// </summary>
        Active
    }

    /// <summary>
    /// Types of asset author info.
    /// </summary>
    public interface IAssetAuthorInfo
    {
        /// <summary>
        /// Gets the author.
        /// </summary>
        string Author { get; }
    }

    /// <summary>
    /// Types of asset date related info.
    /// </summary>
    public interface IAssetDateTimeInfo
    {
        /// <summary>
        /// Gets the date the media was taken.
        /// </summary>
        DateTime DateTaken { get; }

        /// <summary>
        /// Gets the date the media was modified/uploaded.
        /// </summary>
        DateTime DateModified { get; }
    }

    /// <summary>
    /// Represents the rating of a media asset.
    /// depends on the content provider
    /// </summary>
    public interface IAssetRatingInfo
    {
        /// <summary>
        /// Gets the rating.
        /// </summary>
        int Rating { get; }
    }

    /// <summary>
    /// Represents a collection of tags associated with a media asset.
    /// </summary>
    public interface IAssetTagInfo
    {
        /// <summary>
        /// Gets the tags.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<string> Tags { get; }
    }

    /// <summary>
    /// Media that can be embedded
    /// </summary>
    public interface IEmbeddableAsset
    {
        /// <summary>
        /// Gets a Uri that can be used to embed the asset on a web site.
        /// </summary>
        Uri EmbedUri { get; }
    }

    /// <summary>
    /// Represents an image used in the <see cref="ZaldarenGalleryDataType" />
    /// </summary>
    public interface IImageAsset
    {
        /// <summary>
        /// Gets the size of the image in pixles.
        /// </summary>
        Size Dimensions { get; }
    }

    /// <summary>
    /// Generalized image search output
    /// </summary>
    public interface IImageSearch
    {
        /// <summary>
        /// Gets the url used to modify the search results 
        /// </summary>
        string SearchUrl { get; }

        /// <summary>
        ///  Gets the search parameters used to find images.
        /// </summary>
        ImageSearchParameters SearchParameters { get; }

        /// <summary>
        /// Performs an image search on behalf of the <see cref="ZaldarenGalleryDataType" />
        /// </summary>
        ImageResultCollection Search();
    }

    /// <summary>
    /// Media that can be played.
    /// </summary>
    public interface IVideoAsset
    {
        /// <summary>
        /// Gets the dimensions of the asset (height, width).
        /// </summary>
        Size Dimensions { get; }

        /// <summary>
        /// Gets the media length in seconds.
        /// </summary>
        int DurationInSeconds { get; }
    }

    /// <summary>
    /// Defines content type bitwise flags for Image Search filtering
    /// </summary>
    [Flags]
    public enum ImageContentType
    {
        /// <summary>
        /// Return all types of images.
        /// </summary>
        All,

        /// <summary>
        /// Return images of faces.
        /// </summary>
        Face = 1,

        /// <summary>
        /// Returns photographic images.
        /// </summary>
        Photo = 2,

        /// <summary>
        /// Return clip art.
        /// </summary>
        ClipArt = 4,

        /// <summary>
        /// Return line drawings.
        /// </summary>
        LineArt = 8,
    }

    /// <summary>
    /// Defines sizing options for Image Search filtering
    /// </summary>
    public enum ImageSize
    {
        /// <summary>
        /// Any image size.
        /// </summary>
        Any,

        /// <summary>
        /// Return small images (at most 128 x 128 pixels)
        /// </summary>
        Icon,

        /// <summary>
        /// Return medium sized images.
        /// </summary>
        Medium,

        /// <summary>
        /// Return extra large images.
        /// </summary>
        XxLarge,

        /// <summary>
        /// Return huge images (3000 x 2400 pixels in size). 
        /// </summary>
        Huge
    }

    /// <summary>
    /// Defines usageRights bitwise flags for Image Search filtering
    /// </summary>
    [Flags]
    public enum UsageRightsFilter
    {
        /// <summary>
        /// No usageRights filtering
        /// </summary>
        None = 0,

        /// <summary>
        /// Return public domain images
        /// </summary>
        CC_PublicDomain = 1,

        /// <summary>
        /// Return Creative Commons images which require attribution.
        /// </summary>
        CC_Attribute = 2,

        /// <summary>
        /// Return Creative Commons images which require attribution and permit derived works.
        /// See http://creativecommons.org/licenses/by-sa/3.0/
        /// </summary>
        CC_ShareAlike = 4,

        /// <summary>
        /// Return Creative Commons images which require attribution and prohibit commercial usage
        /// </summary>
        CC_NonCommercial = 8,

        /// <summary>
        /// Return Creative Commons images which require attribution and prohibit derived works.
        /// </summary>
        CC_NonDerived = 16
    }
}
