/*
 * Base for commands that import from the asset library. On first execution it resolves
 * IAssetLibraryPresenter from the Autofac container and keeps it for later runs. Each run hands it
 * to the subclass's ImportLibraryMediaAsync.
 */
using Autofac;
using System.Threading.Tasks;
using Zaldaren.Configuration;

namespace Zaldaren.Design.Commands;

/// <summary>
/// A base command that imports from the <see cref="IAssetLibraryPresenter"/>
/// </summary>
internal abstract class ImportLibraryMediaCommand : AsyncBaseCommand
{
    private IAssetLibraryPresenter? assetLibraryPresenter;

    public override string ToolTipTitle => string.Empty;

    protected override Task OnExecuteAsync(params object[] values)
    {
        assetLibraryPresenter ??= ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();
        return ImportLibraryMediaAsync(assetLibraryPresenter!);
    }

    protected abstract Task ImportLibraryMediaAsync(IAssetLibraryPresenter readOnlyList);
}
