using Zaldaren.ThreeSixty.Model;
using ElbeLia.Packaging.Characters.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// Creates the delivery's photographic character, whatever the meta, for the renderer.
/// </summary>
internal sealed class PhotographicCharacterCreator : ICharacterCreator
{
    private readonly IRawPhotographicCharacterPoses rawPhotographicPoses;

    public PhotographicCharacterCreator(IRawPhotographicCharacterPoses rawPhotographicPoses)
    {
        this.rawPhotographicPoses = rawPhotographicPoses;
    }

    public ICharacter Create(ICharacterMeta characterMeta) => new PhotographicCharacter(rawPhotographicPoses);
}
