/*
 * Gives the Classic feedback-master command its label, tooltip title and theme name, and turns
 * UseFirst off. All other behaviour is inherited from InsertFeedbackMasterCommand.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon.SlideMasters;

public sealed class InsertClassicFeedbackMasterCommand : InsertFeedbackMasterCommand
{
    public override string Text => Zaldaren.Resources.Properties.Resources.Classic;

    public override string ToolTipTitle => string.Format(
        Zaldaren.Resources.Properties.Resources.FeedbackMasterToolTip,
        Zaldaren.Resources.Properties.Resources.Classic,
        Zaldaren.Resources.Properties.Resources.Classic.ToLowerInvariant());

    /// <summary>
    /// The theme name is "Clean" while the label shown is Classic, so the two strings are not tied
    /// together.
    /// </summary>
    public override string ThemeName => "Clean";

    protected override bool UseFirst => false;
}
