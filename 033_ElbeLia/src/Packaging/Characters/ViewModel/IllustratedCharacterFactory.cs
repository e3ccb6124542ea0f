using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// The program's illustrated character factory for a character that is not installed: its name is
/// its id; everything else comes from the wrapped factory.
/// </summary>
internal sealed class IllustratedCharacterFactory : IIllustratedCharacterFactory
{
    private readonly IIllustratedCharacterFactory illustratedCharacterFactory;

    public IllustratedCharacterFactory(IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        this.illustratedCharacterFactory = illustratedCharacterFactory;
    }

    public bool IsValid => illustratedCharacterFactory.IsValid;

    public IIllustratedCharacterFileNameParser FileNameParser => illustratedCharacterFactory.FileNameParser;

    public IEnumerable<IllustratedCharacterExpression> GetExpressions() => illustratedCharacterFactory.GetExpressions();

    public IEnumerable<IllustratedCharacterPose> GetPoses(IllustratedCharacterPerspective perspective) => illustratedCharacterFactory.GetPoses(perspective);

    public string GetName(string characterId) => characterId;

    public string GetName(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType) =>
        string.Join(" ", GetName(illustratedCharacterConfiguration.CharacterId), GetName(illustratedCharacterConfiguration.Expression), GetName(illustratedCharacterConfiguration.Pose, cropType));

    public string GetName(IllustratedCharacterExpression expression) => illustratedCharacterFactory.GetName(expression);

    public string GetName(IllustratedCharacterPose pose, CropType cropType) => illustratedCharacterFactory.GetName(pose, cropType);

    public string GetName(IllustratedCharacterPerspective perspective) => illustratedCharacterFactory.GetName(perspective);

    public string GetName(CropType cropType) => illustratedCharacterFactory.GetName(cropType);
}
