/*
 * Single-instance ribbon entry that opens the exclude-slides form. It inherits the slide-number
 * command but replaces both execute and update, so it never inserts a reference.
 */
#nullable disable

using Zaldaren.Design.Commands;
using ElbeLia.Forms.SlideNumbers;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.SlideNumberCommands;

/// <summary>
/// The slide-number popup reaches this command through Instance, and the private constructor stops
/// any other instances from being made.
/// </summary>
[SkipAutomaticCommandLoading]
internal sealed class RibbonIncludeInSlideCountsCommand : RibbonInsertSlideNumberCommand
{
    public static readonly RibbonIncludeInSlideCountsCommand Instance = new();

    public override string Text => ElbeLia.Properties.Resources.ExcludeSlides;

    public override string ToolTipTitle => ElbeLia.Properties.Resources.RibbonExcludeSlidesToolTip;

    private RibbonIncludeInSlideCountsCommand()
    {
        Ready = true;
        Image = null;
    }

    protected override void OnExecute(params object[] values)
    {
        ExcludeSlidesForm.ShowForm(MainForm);
    }

    protected override void OnUpdate()
    {
        // Always enabled, unlike the base, which requires slide editing.
        Enabled = true;
    }
}
