using System;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands;

/// <summary>
/// Parent of the text context menu's variables submenu (project, built-in and slide number
/// variables).
/// </summary>
internal sealed class VariableContextMenuCommand : BaseCommand
{
    public override string Text => ElbeLia.Properties.Resources.Variables;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Serves only as a submenu parent, so executing it directly throws.
    /// </summary>
    protected override void OnExecute(params object[] values) =>
        throw new NotImplementedException("Only intended to display a submenu");

    /// <summary>
    /// Shown only while the formatter allows a reference to be inserted.
    /// </summary>
    protected override void OnUpdate() =>
        Visible = FormatterContext.CanReference;
}
