/*
 * Eye-dropper command for table fill colour: the constructor marks it ready and hands every picked
 * colour to the callback it was given.
 */
using System;
using System.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Resources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Commands.TableCommands;

[SkipAutomaticCommandLoading]
internal sealed class EyeDropperFillColorCommand:EyeDropperCommand{
    public override string ToolTipTitle=>Resources.EyeDropperFillToolTip;

    internal EyeDropperFillColorCommand(Action<Color> onColorSelected){
        Ready=true;
        // Color is read when the event fires, so the callback gets the current pick, not a value
        // captured at construction.
        ColorChanged+=(sender, args) => onColorSelected(Color);
    }
}
