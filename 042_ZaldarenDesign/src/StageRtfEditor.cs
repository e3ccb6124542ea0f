using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design;

/// <summary>
/// The formatting of the text that the stage's selection shows, as the ribbon's text commands
/// read it through the formatter context. The stage's callers tell it when that formatting has
/// changed under it (a selection restored by undo, a table rebuilt from its saved state).
/// </summary>
public sealed class StageRtfEditor
{
    /// <summary>
    /// The formatting of the selection changed: the ribbon reads it again.
    /// </summary>
    public void NotifyFormattingChanged()
    {
        FormatterContext.NotifyChange();
    }

    /// <summary>
    /// The text the selection shows was made anew: the formatter context's text editor and shapes
    /// take the context again, and with <paramref name="notify"/> the ribbon reads the formatting again.
    /// </summary>
    public void Update(bool notify)
    {
        FormatterContext.NotifyUpdateContext();
        if (notify)
        {
            NotifyFormattingChanged();
        }
    }
}
