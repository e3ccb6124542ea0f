using System;
using System.Drawing;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

/// <summary>
/// "More colours" of a 360° marker's colour popup: the colour picked in the colour dialog becomes
/// the last colour and is applied to the part of the marker the derived command colours.
/// </summary>
internal abstract class MoreThreeSixtyDegreeMediaAccentColorsCommand : MoreColorsCommand
{
    /// <summary>The editor of the current slide view, or null.</summary>
    protected static ThreeSixtyDegreeMediaEditor Editor => SlideView?.ThreeSixtyDegreeMediaEditor;

    public override string Text => Properties.Resources.AndMoreAccentColorsDotDotDot;

    public override string ToolTipTitle => Properties.Resources.MoreAccentColors;

    protected abstract void UpdateLastAccentColor(Color color);

    protected abstract Task ChangeColorAsync(Color color);

    protected override void OnColorChanged(EventArgs e)
    {
        base.OnColorChanged(e);
        UpdateLastAccentColor(Color);
        ChangeColorAsync(Color).Forget();
    }
}
