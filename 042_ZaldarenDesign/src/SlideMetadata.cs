using System.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Design;

/// <summary>
/// A slide as the project's metadata lists it: its guid as the id, its name, and its thumbnail.
/// </summary>
public sealed class SlideMetadata : ISlideMetadata
{
    private readonly ISlide slide;

    public SlideMetadata(ISlide slide)
    {
        this.slide = slide;
        Id = slide.Guid.ToString();
        Name = slide.DisplayName;
    }

    public string Id { get; }

    public string Name { get; }

    public Image GetThumbnail(int maxSize)
    {
        return ((IThumbnailFactory)slide).GetThumbnail(maxSize, System.Guid.NewGuid())?.Image;
    }
}
