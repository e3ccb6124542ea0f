using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Check box entry for Style1.
/// </summary>
public sealed class NewCheckBoxStyle1Command : NewCheckBoxCommand
{
    #region Constructors

    internal NewCheckBoxStyle1Command() => Style = CheckBoxStyle.Style1;

    #endregion

    #region Public Members

    public override string ToolTipTitle => Resources.NewCheckBoxStyle1CommandToolTipTitle;

    /// <summary>
    /// Icon cells are 50 by 50 in a row starting at y 170: Style1 at x 0, Style2 at 50, Style3 at
    /// 100, Style4 at 150.
    /// </summary>
    protected override Rectangle ImageRectangle => new(0, 170, 50, 50);

    #endregion
}
