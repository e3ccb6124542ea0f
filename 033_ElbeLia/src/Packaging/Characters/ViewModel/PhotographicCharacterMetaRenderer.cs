using System;
using System.IO;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.Packaging.Characters.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// The delivery's photographic character's thumbnail for a crop: the first pose's crop file.
/// </summary>
internal sealed class PhotographicCharacterMetaRenderer : ICharacterMetaRenderer
{
    private readonly IRawPhotographicCharacterPoses rawPhotographicPoses;

    public PhotographicCharacterMetaRenderer(IRawPhotographicCharacterPoses rawPhotographicPoses)
    {
        this.rawPhotographicPoses = rawPhotographicPoses;
    }

    public Stream Render(string characterId, CropType cropType)
    {
        string fullCropFilePath = rawPhotographicPoses.FullCropFilePaths.First();
        switch (cropType)
        {
            case CropType.Full:
                return File.OpenRead(fullCropFilePath);
            case CropType.Torso:
                return File.OpenRead(rawPhotographicPoses.GetTorsoFilePath(fullCropFilePath));
            case CropType.Headshot:
                return File.OpenRead(rawPhotographicPoses.GetHeadshotFilePath(fullCropFilePath));
            default:
                throw new ArgumentOutOfRangeException(nameof(cropType));
        }
    }
}
