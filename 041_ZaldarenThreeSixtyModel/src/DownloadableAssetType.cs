/*
 * Lists the kinds of cloud asset that can be downloaded; members take implicit values from zero in
 * declaration order.
 */
namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// The cloud asset type
/// </summary>
public enum DownloadableAssetType
{
    ContentLibraryCharacter,
    ContentLibraryTemplate,
    ReviewItem,
    Product,
    TeamTemplate,
    Live,
    TutorialContent,
    EalDoc,
    Masterdata,
    Image,
    TemplateThumbnail,
    TeamTemplateThumbnail,
    Media,
    FinalImages,
    Resources,
    Layouts,
    TeamSlideVideos
}
