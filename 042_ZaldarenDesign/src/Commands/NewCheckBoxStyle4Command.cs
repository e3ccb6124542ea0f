using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Check box entry for Style4.
/// </summary>
public sealed class NewCheckBoxStyle4Command : NewCheckBoxCommand
{
    #region Constructors

    internal NewCheckBoxStyle4Command() => Style = CheckBoxStyle.Style4;

    #endregion

    #region Public Members

    public override string ToolTipTitle => Resources.NewCheckBoxStyle4CommandToolTipTitle;

    /// <summary>
    /// Fourth cell, so x = 3 × 50.
    /// </summary>
    protected override Rectangle ImageRectangle => new(150, 170, 50, 50);

    #endregion
}
