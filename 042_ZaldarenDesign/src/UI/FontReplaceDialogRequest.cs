/*
 * Init-only bundle of a window handle, font source, project and optional layered image; FontSource
 * and Project must be set.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

public sealed class FontReplaceDialogRequest
{
    public nint ParentWindowHandle { get; init; }

    public IFontSource FontSource { get; init; } = null!;

    public IProject Project { get; init; } = null!;

    public ILayeredImage? Stage { get; init; }
}
