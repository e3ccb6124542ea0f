/*
 * Adapts a host character factory for packaging a single character: each instance is built around
 * one illustrated or photographic character and exposes a library, renderers and factories scoped
 * to it. The two wider constructors chain to the one that only stores the wrapped factory. They
 * then build a one-entry CharacterLibrary and matching renderers from the same part factory or raw
 * poses. Members for the kind of character not chosen stay null, and configuration is delegated to
 * the wrapped factory.
 */
using System;
using static Zaldaren.ThreeSixty.Facade.Factory;

namespace ElbeLia.Packaging.Characters.ViewModel;

using Zaldaren.Characters.Rendering;
using ElbeLia.Packaging.Characters.Model;
using Zaldaren.ThreeSixty.Model;

internal sealed class CharacterFactory : ICharacterFactory, IPackageFactory<ICharacterMeta>
{
    /// <summary>
    /// Set by every constructor; IllustratedCharacterFactory and CharacterConfigurationFactory
    /// delegate to it.
    /// </summary>
    private readonly ICharacterFactory characterFactory;
    private readonly ICharacterLibrary characterLibrary;
    private readonly IIllustratedCharacterRenderer illustratedCharacterRenderer;
    private readonly IPhotographicCharacterRenderer photographicCharacterRenderer;
    private readonly ICharacterMetaRenderer characterMetaRenderer;
    private readonly IPhotographicCharacterFactory photographicCharacterFactory;

    /// <summary>
    /// When only this constructor runs, Library, both renderers, the meta renderer and
    /// PhotographicCharacterFactory all return null.
    /// </summary>
    public CharacterFactory(ICharacterFactory characterFactory)
        => this.characterFactory = characterFactory;

    public CharacterFactory(ICharacterFactory characterFactory, IIllustratedCharacterPartFactory partsFactory)
        : this(characterFactory)
    {
        // The part factory is shared by the character placed in the library and by the creator
        // handed to the renderer.
        var illustratedCharacter = new IllustratedCharacter(partsFactory);
        characterLibrary = new CharacterLibrary(illustratedCharacter);
        illustratedCharacterRenderer = Zaldaren.Characters.Rendering.Factory.CreateIllustratedCharacterRenderer(
            characterLibrary, new IllustratedCharacterCreator(partsFactory));
        characterMetaRenderer = new IllustratedCharacterMetaRenderer(illustratedCharacterRenderer);
    }

    public CharacterFactory(ICharacterFactory characterFactory, IRawPhotographicCharacterPoses rawPhotographicPoses)
        : this(characterFactory)
    {
        // The character, its creator, the meta renderer and the photographic factory all receive
        // the same rawPhotographicPoses instance.
        characterLibrary = new CharacterLibrary(new PhotographicCharacter(rawPhotographicPoses));
        photographicCharacterRenderer = Zaldaren.Characters.Rendering.Factory.CreatePhotographicCharacterRenderer(
            characterLibrary, new PhotographicCharacterCreator(rawPhotographicPoses));
        characterMetaRenderer = new PhotographicCharacterMetaRenderer(rawPhotographicPoses);
        // Combines the host's photographic factory with the poses; the illustrated constructor
        // leaves this field, and the photographic renderer, null.
        photographicCharacterFactory = new PhotographicCharacterFactory(
            characterFactory.PhotographicCharacterFactory, rawPhotographicPoses);
    }

    public ICharacterLibrary Library => characterLibrary;

    /// <summary>
    /// The explicit implementation lets the same library also serve callers that see this object as
    /// a package factory of ICharacterMeta.
    /// </summary>
    IPackageLibrary<ICharacterMeta> IPackageFactory<ICharacterMeta>.Library => Library;

    /// <summary>
    /// Builds a new wrapper on every read, unlike the photographic factory, which is built once in
    /// the constructor.
    /// </summary>
    public IIllustratedCharacterFactory IllustratedCharacterFactory
        => new ViewModel.IllustratedCharacterFactory(characterFactory.IllustratedCharacterFactory);

    public IPhotographicCharacterFactory PhotographicCharacterFactory => photographicCharacterFactory;

    public IIllustratedCharacterRenderer IllustratedCharacterRenderer => illustratedCharacterRenderer;

    public IPhotographicCharacterRenderer PhotographicCharacterRenderer => photographicCharacterRenderer;

    public ICharacterMetaRenderer CharacterMetaRenderer => characterMetaRenderer;

    public ICharacterConfigurationFactory CharacterConfigurationFactory => characterFactory.CharacterConfigurationFactory;

    public ICharacterMap CharacterMap => throw new NotImplementedException();

    /// <summary>
    /// A new DummyLocalizer is created on each read.
    /// </summary>
    public ILocalizer Localizer => new DummyLocalizer();

    /// <summary>
    /// Reports valid regardless of which constructor built the object.
    /// </summary>
    public bool IsValid => true;
}
