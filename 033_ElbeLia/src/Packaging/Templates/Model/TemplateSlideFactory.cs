using System;
using Zaldaren.Design;
using Zaldaren.Model;

namespace ElbeLia.Packaging.Templates.Model;

/// <summary>
/// Wraps story slides as template slides; thumbnails are made at the size the content library
/// shows slides at.
/// </summary>
internal sealed class TemplateSlideFactory : ITemplateSlideFactory
{
    private const int ThumbnailMaxSize = 372;

    public ITemplateSlide Create(ISlide slide) => new TemplateSlide(slide);

    private sealed class TemplateSlide : ITemplateSlide
    {
        private readonly ISlide slide;

        public TemplateSlide(ISlide slide)
        {
            this.slide = slide;
        }

        public Guid Id => slide.Guid;

        public string Title => slide.Title;

        public IThumbnail GetThumbnail() => slide.GetPrimaryLanguageThumbnail(ThumbnailMaxSize);
    }
}
