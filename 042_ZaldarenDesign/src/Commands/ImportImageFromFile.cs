/*
 * Lets the user pick raster or vector image files in a media browser, one or several depending on
 * MultiSelect, and passes the chosen paths to ImportImagesFunc. The command stays hidden but
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class ImportImageFromFile : AsyncBaseCommand
{
    internal Func<IEnumerable<string>, Task> ImportImagesFunc { get; set; }

    internal bool MultiSelect { get; set; }

    public override string Text => Resources.ImageFromFileDotDotDot;

    public override string ToolTipTitle => string.Empty;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        var dlg = new MediaBrowser
        {
            Title = Resources.ImageFromFileDotDotDot,
            Mode = MediaBrowseMode.RasterAndVector,
            MultiSelect = MultiSelect
        };

        // When Browse returns false, nothing is imported and the callback is not invoked.
        if (dlg.Browse(out string[] images))
        {
            await ImportImagesFunc(images).ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = false;
    }
}
