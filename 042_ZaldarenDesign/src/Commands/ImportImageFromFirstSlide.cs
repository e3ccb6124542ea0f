/*
 * Runs a GetFirstSlideSummary command to render the first slide of the first scene as a thumbnail.
 * It then passes that image and the "Slide: name" title to ImportImagesFunc as a single entry. The
 * command is hidden but enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Imports the first slide
/// </summary>
internal sealed class ImportImageFromFirstSlide : AsyncBaseCommand
{
    internal Func<IEnumerable<(Image? image, string name)>, Task> ImportImagesFunc { get; set; }

    public override string Text => Resources.FirstSlide;

    public override string ToolTipTitle => string.Empty;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // The summary is disposed only when this method returns, after the awaited import. If the
        // project has no slide, the image is null and the title reads "Slide: ".
        using var getFirstSlideSummary = new GetFirstSlideSummary();
        await getFirstSlideSummary.ExecuteAsync().ConfigureAwait(false);
        await ImportImagesFunc(new[] { (getFirstSlideSummary.Thumbnail?.Image, getFirstSlideSummary.SlideTitle) }).ConfigureAwait(false);
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = false;
    }
}
