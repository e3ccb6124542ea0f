/*
 * Preview command that can start playback at a chosen slide. An explicit StartingSlideKey wins,
 * then the current slide unless project preview is requested, then the base behavior.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Player;

namespace ElbeLia.AI.Chat.Commands;

internal class PreviewTriggerCommand : PreviewCommand
{
    public ISlide? CurrentSlide { get; set; }

    public bool UseProjectPreview { get; set; }

    public string? StartingSlideKey { get; set; }

    protected override IPlayerContentProvider ContentProvider
    {
        get
        {
            // Project preview, or having no current slide, keeps the base content provider.
            // Otherwise the current slide supplies the content.
            if (this.UseProjectPreview || this.CurrentSlide is null)
                return base.ContentProvider;

            return this.CurrentSlide as IPlayerContentProvider;
        }
    }

    protected override string StartingID
    {
        get
        {
            if (!string.IsNullOrEmpty(this.StartingSlideKey))
                return this.StartingSlideKey;

            var currentSlide = this.CurrentSlide;
            // This mirrors the provider rule, so the start point and the content source agree on
            // whether the current slide is used.
            if (!this.UseProjectPreview && currentSlide is not null)
                return currentSlide.GetAbsoluteKey(null);

            return base.StartingID;
        }
    }

    internal PreviewTriggerCommand()
    {
        Enabled = true;
    }
}
