using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Check box entry for Style2.
/// </summary>
public sealed class NewCheckBoxStyle2Command : NewCheckBoxCommand
{
    #region Constructors

    internal NewCheckBoxStyle2Command() => Style = CheckBoxStyle.Style2;

    #endregion

    #region Public Members

    public override string ToolTipTitle => Resources.NewCheckBoxStyle2CommandToolTipTitle;

    /// <summary>
    /// Second 50-wide cell, so x = 1 × 50.
    /// </summary>
    protected override Rectangle ImageRectangle => new(50, 170, 50, 50);

    #endregion
}
