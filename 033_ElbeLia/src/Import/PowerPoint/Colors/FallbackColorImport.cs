using System.Drawing;

namespace ElbeLia.Import.PowerPoint.Colors;

/// <summary>
/// The colour used where the file names none (a theme reference without a colour, a glow or
/// shadow without one): black, as PowerPoint draws them.
/// </summary>
internal sealed class FallbackColorImport : ColorImport
{
    public FallbackColorImport()
        : base(Color.Black)
    {
    }
}
