using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Characters.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using IAsset = Zaldaren.Design.IAsset;

namespace ElbeLia.Commands;

internal sealed class ChangeCharacterFromMediaLibraryCommand : ChangeCharacterCommand
{
    private IAssetLibraryPresenter assetLibraryPresenter;

    public override string Text => Resources.InsertFromMediaLibraryCommandText;

    internal ChangeCharacterFromMediaLibraryCommand()
    {
        Events = ProjectEvent.None;
        Image = StockResources.GetSharedImage(StockImages.MediaLibraryOperation);
    }

    protected internal override Task<ICharacterConfiguration> GetReplacementCharacterConfigurationAsync()
    {
        // The presenter is resolved lazily once per command instance.
        assetLibraryPresenter ??= ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();
        return Task.FromResult(assetLibraryPresenter.ReplaceCharacter(ReplaceableCharacterAsset));
    }

    /// <summary>
    /// Finds the library asset shared by all selected character shapes; shapes of other types are
    /// ignored.
    /// </summary>
    public static IAsset ReplaceableCharacterAsset
    {
        get
        {
            var slideBase = ProjectProvider.CurrentSlideBase;
            var shapes = slideBase.Shapes.Selected;
            var assets = slideBase.Assets;

            var characterShapesAssetId = shapes.OfType<Design.Characters.ICharacterShape>().Select(shape => shape.AssetLibraryAssetGuid).ToList();
            // If the selected characters use different assets, the empty Guid is looked up
            // instead.
            var assetGuid = characterShapesAssetId.GetConsistentValue(Guid.Empty);

            return assets.FindAsset(assetGuid);
        }
    }
}
