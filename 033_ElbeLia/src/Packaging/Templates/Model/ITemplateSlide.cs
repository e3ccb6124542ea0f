using System;

using Zaldaren.Model;

namespace ElbeLia.Packaging.Templates.Model;

/// <summary>
/// One slide of a template project as the template packager sees it: the slide's id, its title
/// and its thumbnail.
/// </summary>
public interface ITemplateSlide
{
    Guid Id { get; }

    string Title { get; }

    /// <summary>
    /// A new thumbnail of the slide, or null where none can be made; the caller disposes it.
    /// </summary>
    IThumbnail GetThumbnail();
}
