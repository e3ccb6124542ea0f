/*
 * Draws a ribbon gallery entry for one slide-number variable and holds the command that inserts
 * it. ValidatedSlideNumberItemCommand binds a variable Guid to a text factory. On each paint,
 * SlideNumbersRibbonMenuItem reads the command's IsValid; for an invalid variable it draws a
 * dashed rounded box in the error colors behind the text and sets an error tooltip. Running the
 * command inserts a reference to the variable, and updating it checks the entry whose Guid matches
 * the formatter context's current variable.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Model.Text;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.SlideNumbers;

internal class SlideNumbersRibbonMenuItem : GalleryMenuItem
{
    internal SlideNumbersRibbonMenuItem(ICommand command, string groupName = "", bool livePreview = false)
        : base(command, groupName)
    {
        this.Command = command;
        this.GroupName = groupName;
        this.LivePreview = livePreview;
    }

    /// <summary>
    /// Has no body, so a call that reaches this override paints nothing; DrawForeground paints the
    /// text itself through base.DrawText.
    /// </summary>
    protected override void DrawText(RenderingContext context, System.Drawing.Rectangle bounds, string text, System.Drawing.Font font, Zaldaren.Ribbon.Rendering.TextFormattingInformation textFormat, DrawState state, System.Drawing.Color color)
    {
    }

    protected override void DrawForeground(RenderingContext context)
    {
        // The tooltip is cleared on every paint and set again only while the variable is invalid;
        // a command of any other type counts as valid.
        ToolTip = null;
        var isValid = (Command as ValidatedSlideNumberItemCommand)?.IsValid ?? true;
        if (!isValid)
        {
            ToolTip = new SuperToolTip(Properties.Resources.SlideNumberReferenceErrorTooltip);
            var size = System.Windows.Forms.TextRenderer.MeasureText(this.Text, this.Font);

            // The box starts 4 px left of the content bounds, is as wide as the measured text and
            // is one pixel taller than the bounds, e.g. text 60 px wide at x 10 gives a box from x
            // 6 to 66.
            var boundsToUse = new System.Drawing.Rectangle(this.BoundsWithoutPadding.X - 4, this.BoundsWithoutPadding.Y, size.Width,
                       this.BoundsWithoutPadding.Height + 1);
            using (var brush = new System.Drawing.SolidBrush(MutableBoxedStyleExtensions.BoxedErrorBackColor))
            using (var pen = new System.Drawing.Pen(MutableBoxedStyleExtensions.BoxedErrorForeColor) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
            using (var path = RoundedRectanglePath.GetRoundedRectanglePath(boundsToUse, 4f, RoundedCorner.All))
            {
                context.Graphics.FillPath(brush, path);
                context.Graphics.DrawPath(pen, path);
            }
        }

        // Disabled entries are drawn inactive, and invalid ones use the error foreground color
        // over the box.
        base.DrawText(context, this.BoundsWithoutPadding, this.Text, this.Font, context.StandardFarsideText, this.Enabled ? DrawState.None : DrawState.Inactive, (isValid ? context.Renderer.ColorTable.PopupText : MutableBoxedStyleExtensions.BoxedErrorForeColor));

        base.DrawForeground(context);
    }
}

[SkipAutomaticCommandLoading]
internal class ValidatedSlideNumberItemCommand : BaseCommand
{
    private readonly Func<string> textFactory;

    /// <summary>
    /// Evaluated on each read, so the text follows whatever the factory returns at that moment.
    /// </summary>
    public override string Text => textFactory();

    public bool IsValid => ElbeLia.SlideNumbers.SlideNumberVariables.IsValid(VariableGuid);

    public override string ToolTipTitle { get; }

    private Guid VariableGuid { get; }

    public ValidatedSlideNumberItemCommand(Guid guid, Func<string> textFactory)
    {
        this.textFactory = textFactory;
        this.VariableGuid = guid;
        this.Ready = true;
    }

    protected override void OnExecute(params object[] values)
    {
        ElbeLia.Commands.SlideNumberCommands.RibbonInsertSlideNumberCommand.InsertReference(VariableGuid, Zaldaren.Design.Properties.Resources.SlideNumber, true);
    }

    protected override void OnUpdate()
    {
        // The entry shows as checked when its Guid is the formatter context's current variable.
        this.Checked = Zaldaren.Design.UI.Ribbon.FormatterContext.VariableGuid == VariableGuid;
    }
}
