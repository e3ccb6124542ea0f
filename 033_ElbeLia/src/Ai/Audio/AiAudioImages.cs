/*
 * Loads a fixed set of images for the AI audio screens once for each instance. Every property is
 * filled from a stock or shared image through ImageHelper when the object is built, so repeated
 * reads return the same ImageSource.
 */
using System.Windows.Media;
using Zaldaren.Resources;
using ElbeLia.AI.Utils;
using ElbeLia.Shared;

namespace ElbeLia.Ai.Audio;

internal sealed class AiAudioImages
{
    public ImageSource Ai { get; } = ImageHelper.GetImage(StockImages.AuroraLarge);

    public ImageSource EmptyState { get; } = ImageHelper.GetImage(SharedImages.ProjectEmptyState);

    public ImageSource Info { get; } = ImageHelper.GetImage(SharedImages.Info);

    /// <summary>
    /// Play and Pause are two separate properties, each read from its own shared circle image.
    /// </summary>
    public ImageSource Play { get; } =
        ImageHelper.GetImage(SharedImages.PlayCircle);

    public ImageSource Pause { get; } =
        ImageHelper.GetImage(SharedImages.PauseCircle);

    public ImageSource AudioSelectedBullet { get; } =
        ImageHelper.GetImage(SharedImages.AudioSelectedBullet);

    public ImageSource AudioPlayBullet { get; } =
        ImageHelper.GetImage(SharedImages.AudioPlayBullet);

    public ImageSource CheckMark { get; } =
        ImageHelper.GetImage(SharedImages.OkCircleFilled);
}
