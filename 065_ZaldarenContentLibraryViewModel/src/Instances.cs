using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel
{
    /// <summary>
    /// Static access points set by Module when the container activates each singleton; they stay
    /// null until then.
    /// </summary>
    public static class Instances
    {
        public static ICharacterUsages CharacterUsages { get; internal set; }
        public static IUsages<ISlideMeta> SlideUsages { get; internal set; }
        public static IUsages<ITemplateMeta> TemplateUsages { get; internal set; }

        public static ICachedBitmapPrimitiveChecksumValidator
            CachedBitmapPrimitiveChecksumValidator { get; internal set; }

        /// <summary>
        /// Opens the links of the content library (authors, previews, help): the program's handler.
        /// </summary>
        public static IUrlHandler UrlHandler => Zaldaren.Instances.UrlHandler;

        public static IInProductContent InProductContent => Zaldaren.Instances.InProductContent;
    }
}
