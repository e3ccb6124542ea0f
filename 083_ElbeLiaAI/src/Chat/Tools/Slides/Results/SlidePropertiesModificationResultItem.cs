using System.Globalization;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Chat.Tools.Variables;

namespace ElbeLia.AI.Chat.Tools.Slides.Results;

/// <summary>
/// Represents a tool grouped-result item specifically for slide-properties modifications.
/// Rendered as a markdown title (instead of anchored shape-id run) so it can support embedded links.
/// </summary>
internal sealed class SlidePropertiesModificationResultItem : SlideModificationResultItem
{
    /// <summary>
    /// Initializes a new instance of <see cref="SlidePropertiesModificationResultItem"/>.
    /// </summary>
    public SlidePropertiesModificationResultItem(bool isSuccess, string slideId,
        string title, string description, ResponseType responseType, string? errorMessage = null)
        : base(isSuccess, slideId, title, description, responseType, errorMessage)
    {
    }

    /// <summary>
    /// Creates a row view model with markdown title content for slide-properties results.
    /// </summary>
    /// <param name="context">Rendering context containing shared tool result information.</param>
    /// <returns>A constructed <see cref="GroupedResultItemViewModel"/> for slide-properties result rendering.</returns>
    public override NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context)
    {
        // Failed rows and rows without an Id keep the base rendering, because a link needs an Id
        // to open the slide's properties.
        if (!IsSuccess || string.IsNullOrWhiteSpace(ShapeId))
        {
            return base.CreateRowViewModel(context);
        }

        // The title is sanitized for inline markdown first, so the slide name cannot break the
        // link markup it is embedded in.
        string sanitizedTitle = VariableMarkdownSanitizer.SanitizeForMarkdownInline(Title);
        // For example, Id 12 and title Intro give <link command="slideProperties"
        // id="12">Intro</link>; invariant culture keeps the formatting stable across locales.
        string linkedTitleMarkdown = string.Format(CultureInfo.InvariantCulture, "<link command=\"slideProperties\" id=\"{0}\">{1}</link>", ShapeId, sanitizedTitle);

        // The prefix, shape name and suffix are cleared so only the markdown title is shown, while
        // Title keeps the plain text.
        return new GroupedResultItemViewModel()
        {
            Title = Title,
            TitleMarkdown = linkedTitleMarkdown,
            UseMarkdownTitle = true,
            TitlePrefix = string.Empty,
            ShapeName = string.Empty,
            TitleSuffix = string.Empty,
            Description = Description,
            IsFailure = false
        };
    }
}
