/*
 * Asks the asset library presenter supplied by the base class for images, one or several depending
 * on MultiSelect, and forwards them to ImportImagesFunc only if any were picked.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Imports images from the <see cref="IAssetLibraryPresenter"/>
/// </summary>
internal sealed class ImportImageFromMediaLibraryCommand : ImportLibraryMediaCommand
{
    internal Func<IEnumerable<AssetInfo>, Task> ImportImagesFunc { get; set; }

    internal bool MultiSelect { get; set; } = false;

    public override string Text => Resources.MediaLibraryDotDotDot;

    protected override async Task ImportLibraryMediaAsync(IAssetLibraryPresenter presenter)
    {
        // A null result from UseImages becomes an empty array. ToArray fixes the selection, so Any
        // and the callback see the same items.
        var assetsInfo = (presenter.UseImages(MultiSelect) ?? Array.Empty<AssetInfo>()).ToArray();
        if (assetsInfo.Any())
        {
            await ImportImagesFunc(assetsInfo).ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = false;
    }
}
