/*
 * Wires the character packaging feature into an Autofac container: it first pulls in the shared
 * packaging module, then registers the dialog, its view model and the model services that the
 * dialog's work resolves. The type detector, cryptor factory, directories, part factory, part
 * serializer, path helper and zip container factory are shared as one instance per container. The
 * view model, illustrated character and the remaining factories get a new instance on each
 * resolve. Consistency checkers are keyed by CharacterType, so a consumer can pick the checker
 * that matches a character's type.
 */
using Zaldaren;
using Zaldaren.Doubles;
using Zaldaren.Drawing;
using Zaldaren.IO;
using ElbeLia.Packaging.Characters.Model;
using ElbeLia.Packaging.Characters.ViewModel;
using ElbeLia.Packaging.Characters.View;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.ThreeSixty.Facade.Factory;

namespace ElbeLia.Packaging.Characters;

using Autofac;
using ElbeLia.Packaging;

internal sealed class Module : global::Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        // Registering the shared packaging module here makes its services available to the types
        // registered below without callers adding it separately.
        builder.RegisterModule<ElbeLia.Packaging.Module>();

        builder.RegisterType<CharacterPackagingDialog>();

        // The lambda runs on each resolve and hands out whatever parser the static facade property
        // returns at that moment, exposed under the interfaces of that property's type.
        builder.Register(_ => Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.FileNameParser)
            .AsImplementedInterfaces();

        builder.Register(_ => new EnvironmentWrapper())
            .AsImplementedInterfaces();

        builder.RegisterType<CharacterTypeDetector>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<CryptorFactory>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<Directories>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<IllustratedCharacterPartFactory>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<IllustratedCharacterPartSerializer>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<PathHelperWrapper>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<ZipStreamContainerFactory>()
            .AsImplementedInterfaces()
            .SingleInstance();

        // Without SingleInstance these use Autofac's default lifetime, so every resolve builds a
        // fresh object.
        builder.RegisterType<CharacterPackagingDialogViewModel>()
            .AsImplementedInterfaces();

        builder.RegisterType<IllustratedCharacter>()
            .AsImplementedInterfaces();

        builder.RegisterType<PhotographicCharacterMetaItemFactory>()
            .AsImplementedInterfaces();

        builder.RegisterType<RawPhotographicCharacterPosesFactory>()
            .AsImplementedInterfaces();

        builder.RegisterType<SvgDocumentFactory>()
            .AsImplementedInterfaces();

        // Keyed registrations are not reachable as a plain ICharacterConsistencyChecker; callers
        // resolve them with a CharacterType key, e.g. CharacterType.Photographic yields the
        // photographic checker.
        builder.RegisterType<IllustratedCharacterConsistencyChecker>()
            .Keyed<ICharacterConsistencyChecker>(CharacterType.Illustrated);

        builder.RegisterType<PhotographicCharacterConsistencyChecker>()
            .Keyed<ICharacterConsistencyChecker>(CharacterType.Photographic);
    }
}
