/*
 * Exposes a media asset with read-write alt text and media description, plus per-language get and
 * set pairs for both that take an ILanguage.
 */
using Zaldaren.Translation;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    public interface IMarkerMediaAsset
    {
        bool HasAsset { get; }
        IAsset Asset { get; }
        string AltText { get; set; }
        string MediaDescription { get; set; }

        string GetAltTextForLanguage(ILanguage language);
        void SetAltTextForLanguage(ILanguage language, string value);
        string GetMediaDescriptionForLanguage(ILanguage language);
        void SetMediaDescriptionForLanguage(ILanguage language, string value);
    }
}
