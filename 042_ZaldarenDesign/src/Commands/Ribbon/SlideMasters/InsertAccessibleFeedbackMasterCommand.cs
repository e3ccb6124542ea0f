/*
 * Supplies the label, tooltip title and theme name for the Accessible feedback-master command. The
 * tooltip pattern is filled with the label in its original and lowercase forms; everything else
 * comes from InsertFeedbackMasterCommand.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon.SlideMasters;

public sealed class InsertAccessibleFeedbackMasterCommand : InsertFeedbackMasterCommand
{
    public override string Text => Zaldaren.Resources.Properties.Resources.Accessible;

    public override string ToolTipTitle => string.Format(
        Zaldaren.Resources.Properties.Resources.FeedbackMasterToolTip,
        Zaldaren.Resources.Properties.Resources.Accessible,
        Zaldaren.Resources.Properties.Resources.Accessible.ToLowerInvariant());

    public override string ThemeName => "Accessible";
}
