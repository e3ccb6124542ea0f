/*
 * Supplies the image sources the AI writer UI binds to, with each image loaded through ImageHelper
 * when an instance is constructed.
 */
using System.Windows.Media;
using Zaldaren.Resources;
using ElbeLia.AI.Utils;
using ElbeLia.Shared;

namespace ElbeLia.Ai.Writer.ViewModel;

/// <summary>
/// Every property is get-only and set by an initializer, so each instance loads its own images once
/// and never replaces them afterwards.
/// </summary>
internal sealed class AiWriterImages
{
    /// <summary>
    /// This one uses a stock magic-wand image, while every other property here takes a 16x16 image
    /// from SharedImages.
    /// </summary>
    public ImageSource Ai { get; } = ImageHelper.GetImage(StockImages.MagicWand);

    public ImageSource AiAudience { get; } = ImageHelper.GetImage(SharedImages.AiAudience16x16);

    public ImageSource AiBold { get; } = ImageHelper.GetImage(SharedImages.AiBold16x16);

    public ImageSource AiBullets { get; } = ImageHelper.GetImage(SharedImages.AiBullets16x16);

    public ImageSource AiCancel { get; } = ImageHelper.GetImage(SharedImages.AiCancel16x16);

    public ImageSource AiCheck { get; } = ImageHelper.GetImage(SharedImages.AiCheck16x16);

    public ImageSource AiCopy { get; } = ImageHelper.GetImage(SharedImages.AiCopy16x16);

    public ImageSource AiDocumentCheck { get; } = ImageHelper.GetImage(SharedImages.AiDocumentCheck16x16);

    public ImageSource AiInsert { get; } = ImageHelper.GetImage(SharedImages.AiInsert16x16);

    public ImageSource AiMinus { get; } = ImageHelper.GetImage(SharedImages.AiMinus16x16);

    public ImageSource AiNext { get; } = ImageHelper.GetImage(SharedImages.AiNext16x16);

    public ImageSource AiPlus { get; } = ImageHelper.GetImage(SharedImages.AiPlus16x16);

    public ImageSource AiPrev { get; } = ImageHelper.GetImage(SharedImages.AiPrev16x16);

    public ImageSource AiSimplify { get; } = ImageHelper.GetImage(SharedImages.AiSimplify16x16);

    public ImageSource AiSmile { get; } = ImageHelper.GetImage(SharedImages.AiSmile16x16);

    public ImageSource AiSparkles { get; } = ImageHelper.GetImage(SharedImages.AiSparkles16x16);

    public ImageSource AiSubmit { get; } = ImageHelper.GetImage(SharedImages.AiSubmit16x16);

    public ImageSource AiSubmitDisabled { get; } = ImageHelper.GetImage(SharedImages.AiSubmitDisabled16x16);

    public ImageSource AiWand { get; } = ImageHelper.GetImage(SharedImages.AiWand16x16);

    public ImageSource AiWrite { get; } = ImageHelper.GetImage(SharedImages.AiWrite16x16);
}
