/*
 * Aligns the selected timeline layers to a cue point by passing its PaintTime to
 * AlignToCommandBase.AlignToTime. The command uses marker-labelled resources for its text and
 * transaction name, and is available only while there is a current slide.
 */
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

[Command("AlignToCuePoint")]
public sealed class AlignToCuePointCommand : AlignToCommandBase
{
    #region Construction

    internal AlignToCuePointCommand()
    {
        Shortcut = Shortcut.None;
    }

    #endregion

    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignToMarkerCommandText;
        }
    }

    protected override string TransactionName
    {
        get
        {
            return Properties.Resources.AlignToMarkerCommandTransactionName;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return string.Empty;
        }
    }

    #endregion

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
        // A null or empty argument list does nothing. Otherwise the first argument must be a
        // TimelineCuePoint, or the cast throws InvalidCastException.
        if (CommandBase.IsNullOrEmpty(values)) return;

        AlignToTime(((TimelineCuePoint) values[0]).PaintTime);
    }

    protected override void OnUpdate()
    {
        // Enabled mirrors Visible, so both depend only on whether a current slide exists.
        Visible = ProjectProvider.CurrentSlideBase is not null;
        Enabled = Visible;
    }

    #endregion
}
