using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// Renders the delivery's illustrated character's thumbnail for a crop: neutral and front-facing,
/// at the crop's thumbnail size; a headshot is the head alone.
/// </summary>
internal sealed class IllustratedCharacterMetaRenderer : ICharacterMetaRenderer
{
    private readonly IIllustratedCharacterRenderer illustratedCharacterRenderer;

    public IllustratedCharacterMetaRenderer(IIllustratedCharacterRenderer illustratedCharacterRenderer)
    {
        this.illustratedCharacterRenderer = illustratedCharacterRenderer;
    }

    public Stream Render(string characterId, CropType cropType)
    {
        if (cropType == CropType.Headshot)
        {
            return illustratedCharacterRenderer.RenderHeadBitmap(characterId, IllustratedCharacterExpression.Neutral, IllustratedCharacterPerspective.Front, cropType.GetMaxThumbnailDimension());
        }

        return illustratedCharacterRenderer.RenderBitmap(characterId, IllustratedCharacterExpression.Neutral, IllustratedCharacterPose.Neutral,
            IllustratedCharacterPerspective.Front, cropType, cropType.GetMaxThumbnailDimension());
    }
}
