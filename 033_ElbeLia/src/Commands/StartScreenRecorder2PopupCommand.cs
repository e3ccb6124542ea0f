/*
 * Ribbon popup entry for starting a screen recording. It keeps the base screen-recorder behaviour
 * and only sets the shared recording image, dotted menu text and tooltip title, and clears the
 * badge and accessible name.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using static ElbeLia.Shared.SR;

namespace ElbeLia.Commands;

internal sealed class StartScreenRecorder2PopupCommand : RibbonScreenRecorder2Command
{
    internal StartScreenRecorder2PopupCommand() => Image = GetSharedImage(SharedImages.Recording);

    public override string Text
        => Resources.RecordYourScreenDotDotDot;

    public override string ToolTipTitle
        => Resources.RecordYourScreenRecorder2;

    public override FeatureBadgeType? BadgeType => null;

    public override string AccessibleName => null;    
}
