using System.Windows;
using System.Windows.Media.Imaging;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;


namespace ElbeLia.Ai.Images;

/// <summary>
/// A planned edit for one region, carrying the image part and mask with their bounds, plus the
/// request and the plan that produced them.
/// </summary>
internal sealed record AiImageAreaPlan(
    Rect Bounds,
    BitmapSource Part,
    BitmapSource Mask,
    ImageAreaEditRequest Request,
    ImageAreaEditPlan Plan,
    BitmapSource Area)
{
    /// <summary>
    /// Gets the image part where transparent regions indicate the edited area.
    /// </summary>
    public BitmapSource? TransparentPart { get; init; }

    /// <summary>
    /// Gets the tracking state for improvement attempts on this planned area.
    /// </summary>
    public AiImageEditTries Tries { get; init; } = AiImageEditTries.Default;

    /// <summary>
    /// There is no initializer, so this holds the type's default value unless a value is set.
    /// </summary>
    public AiImageEditSides Edges { get; init; }

    /// <summary>
    /// Indicates whether this plan's results can be saved.
    /// </summary>
    public bool CanBeSaved { get; init; } = false;
}
