using System.Windows.Forms;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
///     Aligns the selection to the indicated marker.
/// </summary>
[Command("AlignToMarker")]
public sealed class AlignToMarkerCommand : AlignToCommandBase
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="AlignToMarkerCommand" /> class.
    /// </summary>
    internal AlignToMarkerCommand()
    {
        this.Shortcut = Shortcut.None;
    }

    /// <summary>
    ///     Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.AlignToMarkerCommandText;

    /// <summary>
    ///     Gets the transaction name.
    /// </summary>
    /// <returns>The transaction name.</returns>
    protected override string TransactionName => Properties.Resources.AlignToMarkerCommandTransactionName;

    /// <summary>
    ///     Gets the name of the tool tip title.
    /// </summary>
    /// <value>The name of the tool tip title.</value>
    public override string ToolTipTitle => string.Empty;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        if (IsNullOrEmpty(values))
        {
            return;
        }

        // The first argument must be a Marker; any other type throws an invalid cast exception,
        // and extra arguments are ignored.
        this.AlignToTime(((Marker)values[0]).PaintTime);
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        // Shown whenever a slide is open, even with nothing to align, so values may still arrive
        // empty at execute time.
        this.Visible = ProjectProvider.CurrentSlideBase != null;
        this.Enabled = this.Visible;
    }
}
