/*
 * Holds four independent boolean text-drawing flags; each stays false until set.
 */
namespace Zaldaren.Windows.Forms.Metro;

public class MetroRendererTextOptions
{
    public bool ShowEllipsis { get; set; }

    public bool UseMnemonic { get; set; }

    public bool ShowKeyboardCues { get; set; }

    public bool WordWrap { get; set; }
}
