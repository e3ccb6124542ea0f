/*
 * Requests images from the stock media provider created by the base class, honouring MultiSelect.
 * When at least one image comes back, each image container and its description are passed to
 * ImportImagesFunc. OnUpdate keeps the command enabled but hidden, replacing the base's empty
 * update.
 */
using System.Linq;
using Zaldaren.Design.StockMedia;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Imports the stock photos from the StockMedia provider
/// </summary>
internal sealed class ImportImageFromStockPhotosCommand : ImportStockMediaCommand
{
    internal Func<IEnumerable<(IImageContainer imageContainer, string description)>, Task> ImportImagesFunc
    {
        get;
        set;
    }

    internal bool MultiSelect { get; set; }

    public override string Text => Resources.ContentLibraryThreeSixtyDotDotDot;

    protected override async Task ImportStockMediaAsync(IStockMediaProvider stockMediaProvider)
    {
        var result = (await stockMediaProvider.GetImagesAsync(MultiSelect).ConfigureAwait(true)).ToArray();
        if (result.Any())
        {
            // Only Item1 and Item2 of each result are forwarded, as the container and the
            // description.
            await ImportImagesFunc(result.Select(tuple => (tuple.Item1, tuple.Item2))).ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = false;
    }
}
