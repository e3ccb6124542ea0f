/*
 * Gathers a fixed set of ImageSource icons, each fetched through ImageHelper.GetImage in a
 * property initializer when an instance is constructed, and never reassigned because every
 * property is get-only.
 */
using Zaldaren.Resources;
using ElbeLia.AI.Utils;
using ElbeLia.Shared;
using System.Windows.Media;

namespace ElbeLia.AI.Audio;

/// <summary>
/// Each new instance calls ImageHelper.GetImage again for all eight images, so sharing one instance
/// avoids repeating those calls.
/// </summary>
internal sealed class AiAudioImages
{
    public ImageSource Ai { get; } = ImageHelper.GetImage(StockImages.ChatBot16);
    public ImageSource EmptyState { get; } = ImageHelper.GetImage(SharedImages.AudioEditor64);
    public ImageSource Info { get; } = ImageHelper.GetImage(SharedImages.Info16);
    public ImageSource Play { get; } = ImageHelper.GetImage(SharedImages.Play16);
    public ImageSource Pause { get; } = ImageHelper.GetImage(SharedImages.Pause16);
    /// <summary>
    /// The selected and playing bullets come from two different cursor images.
    /// </summary>
    public ImageSource AudioSelectedBullet { get; } = ImageHelper.GetImage(SharedImages.CursorYellow20);
    public ImageSource AudioPlayBullet { get; } = ImageHelper.GetImage(SharedImages.CursorGreen20);
    public ImageSource CheckMark { get; } = ImageHelper.GetImage(SharedImages.CheckMarkTrans16);
}
