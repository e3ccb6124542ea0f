using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The kind of a slide item in the story tree. The <see cref="DescriptionAttribute"/> on each member is its
/// word in the Storyline context and <c>get_slides</c> output, which a model echoes back as <c>slide_type</c> on
/// later calls; <see cref="SlideModelBase.ParseSlideKind"/> parses it back.
/// </summary>
internal enum SlideKind
{
    /// <summary>
    /// The Description text is what the model sees and sends back as slide_type. Changing it breaks
    /// parsing of that value.
    /// </summary>
    [Description("Scene Slide")] Slide,
    [Description("Slide Layer")] Layer,
    [Description("Master Slide")] Master,
    [Description("Layout")] Layout
}
