using Zaldaren.ThreeSixty.Model;
using ElbeLia.Packaging.Characters.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

/// <summary>
/// Creates the delivery's illustrated character, whatever the meta, for the renderer.
/// </summary>
internal sealed class IllustratedCharacterCreator : ICharacterCreator
{
    private readonly IIllustratedCharacterPartFactory partFactory;

    public IllustratedCharacterCreator(IIllustratedCharacterPartFactory partFactory)
    {
        this.partFactory = partFactory;
    }

    public ICharacter Create(ICharacterMeta characterMeta) => new IllustratedCharacter(partFactory);
}
