using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Check box entry for Style3.
/// </summary>
public sealed class NewCheckBoxStyle3Command : NewCheckBoxCommand
{
    #region Constructors

    internal NewCheckBoxStyle3Command() => Style = CheckBoxStyle.Style3;

    #endregion

    #region Public Members

    public override string ToolTipTitle => Resources.NewCheckBoxStyle3CommandToolTipTitle;

    /// <summary>
    /// Third cell, so x = 2 × 50.
    /// </summary>
    protected override Rectangle ImageRectangle => new(100, 170, 50, 50);

    #endregion
}
