using System;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Model;
namespace Zaldaren.Design.Commands;

/// <summary>
/// Gets the first slide summary
/// </summary>
internal sealed class GetFirstSlideSummary : AsyncBaseCommand
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Gets the computed thumbnail image
    /// </summary>
    public IThumbnail? Thumbnail { get; set; }

    /// <summary>
    /// Gets the maximum size of the thumbnail
    /// </summary>
    public int ThumbnailMaxSize { get; set; } = 760;

    /// <summary>
    /// Gets the slide name
    /// </summary>
    public string? SlideName { get; set; }

    /// <summary>
    /// Gets the slide title
    /// </summary>
    public string SlideTitle => $"Slide: {SlideName}";

    /// <summary>
    /// Leaves Thumbnail and SlideName untouched when the project has no scenes or the first scene
    /// has no slides.
    /// </summary>
    protected override async Task OnExecuteAsync(params object[] values)
    {
        ISlide? firstSlide = ProjectProvider.Current.Scenes.FirstOrDefault()?.Slides.FirstOrDefault();
        if (firstSlide is null)
        {
            return;
        }

        // Yields once; because ConfigureAwait(false) is used, the thumbnail may be built off the
        // calling context.
        await Task.Delay(0).ConfigureAwait(false);

        // The previous thumbnail is disposed before being replaced, so repeated runs do not leak
        // images.
        Thumbnail?.Dispose();
        Thumbnail = firstSlide.GetThumbnail(ThumbnailMaxSize, Guid.NewGuid());
        SlideName = firstSlide.Name;
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = false;
    }

    /// <summary>
    /// The thumbnail is owned by this command and is released with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        Thumbnail?.Dispose();
        Thumbnail = null;
    }
}
