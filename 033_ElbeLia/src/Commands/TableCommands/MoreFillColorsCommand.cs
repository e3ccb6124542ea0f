/*
 * Opens the wider colour choice for table fill; the constructor marks it ready and forwards each
 * colour change to the caller's callback.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using Resources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Commands.TableCommands;

[SkipAutomaticCommandLoading]
internal sealed class MoreFillColorsCommand:MoreColorsCommand{
    public override string Text=>Resources.MoreFillColorsCommandText;

    public override string ToolTipTitle=>Resources.MoreFillColorsCommandToolTipTitle;

    internal MoreFillColorsCommand(Action<Color> onColorSelected){
        Ready=true;
        // Color is read when the event fires, not at construction.
        ColorChanged+=(sender, args) => onColorSelected(Color);
    }
}
