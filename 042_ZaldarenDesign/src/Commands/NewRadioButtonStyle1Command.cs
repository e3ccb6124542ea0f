/*
 * Selects radio-button style 1 for the shared NewRadioButtonCommand insertion logic. It gives the
 * command its own tooltip and a 50 by 50 image rectangle at x 0, y 220; the four style commands
 * step along x by 50.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRadioButtonStyle1Command : NewRadioButtonCommand
{
    #region Constructor

    internal NewRadioButtonStyle1Command()
    { 
        Style = RadioButtonStyle.Style1;
    }

    #endregion

    #region Command Implementions

    public override string ToolTipTitle => Resources.NewRadioButtonStyle1CommandToolTipTitle;

    protected override Rectangle ImageRectangle => new(0, 220, 50, 50);

    #endregion
}
