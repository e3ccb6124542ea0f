using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.Packaging.Characters.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// The program's photographic character factory for the delivery being packaged: poses, default
/// pose and crop rectangles come from the delivery's files; crop names, legacy crops and the pose
/// map from the wrapped factory.
/// </summary>
internal sealed class PhotographicCharacterFactory : IPhotographicCharacterFactory
{
    private readonly IPhotographicCharacterFactory photographicCharacterFactory;
    private readonly PhotographicCharacter character;

    public PhotographicCharacterFactory(IPhotographicCharacterFactory photographicCharacterFactory, IRawPhotographicCharacterPoses rawPhotographicPoses)
    {
        this.photographicCharacterFactory = photographicCharacterFactory;
        character = new PhotographicCharacter(rawPhotographicPoses);
    }

    public bool IsValid => true;

    public IPhotographicCharacterPoseMap PoseMap => photographicCharacterFactory.PoseMap;

    public string GetDefaultPose(string characterId) => character.DefaultPose.Id;

    public IEnumerable<string> GetPoses(string characterId) => character.Poses.Select(pose => pose.Id).ToList();

    public string GetName(string characterId) => characterId;

    public string GetName(CropType cropType) => photographicCharacterFactory.GetName(cropType);

    public IEnumerable<Tuple<string, string>> GetFilters(string characterId, string poseId) => Enumerable.Empty<Tuple<string, string>>();

    public CropType? GetLegacyCropType(string poseId) => photographicCharacterFactory.GetLegacyCropType(poseId);

    public RectangleF GetCropRectangle(string characterId, string poseId, CropType cropType)
    {
        var pose = character.Poses.First(characterPose => characterPose.Id.Equals(poseId, StringComparison.OrdinalIgnoreCase));
        switch (cropType)
        {
            case CropType.Headshot:
                return pose.Headshot;
            case CropType.Torso:
                return pose.Torso;
            default:
                throw new ArgumentOutOfRangeException(nameof(cropType));
        }
    }
}
