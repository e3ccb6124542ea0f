using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ElbeLia.Ai.Images;

/// <summary>
/// An immutable description of one requested area edit. A later state is made with `with`
/// expressions rather than by changing this instance.
/// </summary>
internal sealed record AiImageAreaEdit(
    System.Windows.Media.Drawing Picture,
    BitmapSource Image,
    Geometry Area,
    ImageAreaEditKind Kind,
    string Words,
    double Feather)
{
    /// <summary>
    /// Records outcome and validation status of image generation attempts.
    /// </summary>
    public AiImageEditTries Tries { get; init; } = AiImageEditTries.Default;

    /// <summary>
    /// indicates if the image edit can be saved
    /// </summary>
    public bool CanBeSaved { get; init; } = false;
}
