/*
 * Backs the caption import dialog with a settable remember-choice flag and a sparkle icon
 * converted once per instance.
 */
using System.Windows.Media;
using Zaldaren.Resources;
using Zaldaren.Wpf;

namespace Zaldaren.Design.UI.ClosedCaptionsOnImport;

public sealed class AiCaptionsImportViewModel
{
    public bool RememberChoice { get; set; }

    public ImageSource SparkleIcon { get; } =
        StockResources.GetSharedImage(StockImages.IconSparkle16).ToBitmapImage();
}
