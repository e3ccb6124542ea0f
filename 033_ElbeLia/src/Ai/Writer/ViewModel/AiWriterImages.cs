using System.Windows.Media;
using Zaldaren.Resources;
using ElbeLia.AI.Utils;
using ElbeLia.Shared;

namespace ElbeLia.Ai.Writer.ViewModel;

/// <summary>
/// Image sources for the writer dialog, each loaded once per instance when it is constructed.
/// </summary>
internal sealed class AiWriterImages
{
    /// <summary>
    /// This is the only icon taken from the stock image set; all the others come from the shared
    /// images.
    /// </summary>
    public ImageSource Ai { get; } = ImageHelper.GetImage(StockImages.Wand125);

    public ImageSource AiAudience { get; } = ImageHelper.GetImage(SharedImages.AiAudience);

    public ImageSource AiBold { get; } = ImageHelper.GetImage(SharedImages.AiBold);

    public ImageSource AiBullets { get; } = ImageHelper.GetImage(SharedImages.AiBullets);

    public ImageSource AiCancel { get; } = ImageHelper.GetImage(SharedImages.AiCancel);

    public ImageSource AiCheck { get; } = ImageHelper.GetImage(SharedImages.AiCheck);

    public ImageSource AiCopy { get; } = ImageHelper.GetImage(SharedImages.AiCopy);

    public ImageSource AiDocumentCheck { get; } = ImageHelper.GetImage(SharedImages.AiDocumentCheck);

    public ImageSource AiInsert { get; } = ImageHelper.GetImage(SharedImages.AiInsert);

    public ImageSource AiMinus { get; } = ImageHelper.GetImage(SharedImages.AiMinus);

    public ImageSource AiNext { get; } = ImageHelper.GetImage(SharedImages.AiNext);

    public ImageSource AiPlus { get; } = ImageHelper.GetImage(SharedImages.AiPlus);

    public ImageSource AiPrev { get; } = ImageHelper.GetImage(SharedImages.AiPrev);

    public ImageSource AiSimplify { get; } = ImageHelper.GetImage(SharedImages.AiSimplify);

    public ImageSource AiSmile { get; } = ImageHelper.GetImage(SharedImages.AiSmile);

    public ImageSource AiSparkles { get; } = ImageHelper.GetImage(SharedImages.AiSparkles);

    public ImageSource AiSubmit { get; } = ImageHelper.GetImage(SharedImages.AiSubmit);

    public ImageSource AiSubmitDisabled { get; } = ImageHelper.GetImage(SharedImages.AiSubmitDisabled);

    public ImageSource AiWand { get; } = ImageHelper.GetImage(SharedImages.AiWand);

    public ImageSource AiWrite { get; } = ImageHelper.GetImage(SharedImages.AiWrite);
}
