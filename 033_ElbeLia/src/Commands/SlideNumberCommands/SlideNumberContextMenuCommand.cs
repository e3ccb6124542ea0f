/*
 * Provides a slide-number menu entry with no action of its own that serves only to hold a submenu,
 * and it shows only while RTF is being edited with a non-empty VariableGuid.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands.SlideNumberCommands;

[SuppressMessage("Performance", "CA1812:Avoid uninstantiated internal classes", Justification = "Used in the command stack")]
internal sealed class SlideNumberContextMenuCommand : BaseCommand
{
    public override string Text => Resources.SlideNumber;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Running this command throws, so it must only open its submenu.
    /// </summary>
    protected override void OnExecute(params object[] values) =>
        throw new NotImplementedException("Only intended to display a submenu");

    /// <summary>
    /// Guid.Empty counts as having no variable, which hides the entry.
    /// </summary>
    protected override void OnUpdate() =>
        Visible = FormatterContext.EditingRtf && FormatterContext.VariableGuid != Guid.Empty;
}
