/*
 * Selects radio-button style 3 for the shared NewRadioButtonCommand insertion logic. It gives the
 * command its own tooltip and a 50 by 50 image rectangle at x 100, y 220, one 50-wide step after
 * style 2.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewRadioButtonStyle3Command : NewRadioButtonCommand
{
    #region Constructor

    internal NewRadioButtonStyle3Command()
    {
        Style = RadioButtonStyle.Style3;
    }

    #endregion

    #region Command Implementions

    public override string ToolTipTitle => Resources.NewRadioButtonStyle3CommandToolTipTitle;

    protected override Rectangle ImageRectangle => new(100, 220, 50, 50);

    #endregion
}
