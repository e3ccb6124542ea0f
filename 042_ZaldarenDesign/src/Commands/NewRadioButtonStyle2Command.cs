/*
 * Selects radio-button style 2 for the shared NewRadioButtonCommand insertion logic. It gives the
 * command its own tooltip and a 50 by 50 image rectangle at x 50, y 220, next to style 1 at x 0.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRadioButtonStyle2Command : NewRadioButtonCommand
{
    #region Constructor

    internal NewRadioButtonStyle2Command()
    {
        Style = RadioButtonStyle.Style2;
    }

    #endregion

    #region Command Implementions

    public override string ToolTipTitle => Resources.NewRadioButtonStyle2CommandToolTipTitle;

    protected override Rectangle ImageRectangle => new(50, 220, 50, 50);

    #endregion
}
