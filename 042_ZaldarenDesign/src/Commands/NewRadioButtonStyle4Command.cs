/*
 * Selects radio-button style 4 for the shared NewRadioButtonCommand insertion logic. It gives the
 * command its own tooltip and a 50 by 50 image rectangle at x 150, y 220, the last of the four
 * 50-wide steps.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRadioButtonStyle4Command : NewRadioButtonCommand
{
    #region Constructor

    internal NewRadioButtonStyle4Command()
    {
        Style = RadioButtonStyle.Style4;
    }

    #endregion

    #region Command Implementions

    public override string ToolTipTitle => Resources.NewRadioButtonStyle4CommandToolTipTitle;

    protected override Rectangle ImageRectangle => new(150, 220, 50, 50);

    #endregion
}
