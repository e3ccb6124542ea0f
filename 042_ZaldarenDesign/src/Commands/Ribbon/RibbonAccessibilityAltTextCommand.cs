/*
 * Ribbon text box for the alt text of the single selected shape, exposed as a widget built on
 * first use. Updates enable the box only when the shape is marked accessible. They fill it with
 * the stored alt text, or with the shape's default name when nothing is stored. When focus leaves
 * the box, text equal to that default name is saved as empty, and only a real change is written,
 * inside an undo grouping. The widget is refreshed afterwards.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonAccessibilityAltTextCommand : RibbonAccessibilityCommandBase, IRibbonWidgetCommand
{
    /// <summary>
    /// Created on first access through TextBox and released in Dispose.
    /// </summary>
    private RibbonDefaultValueTextEntry textBox;

    public override string Text => string.Empty;

    public override string ToolTipTitle => Resources.AltTextTooltip;

    protected RibbonDefaultValueTextEntry TextBox
    {
        get
        {
            if (textBox is null)
            {
                textBox = new RibbonDefaultValueTextEntry
                {
                    Command = this
                };
                // Only the width is fixed, at 200; the height stays at the box's own value.
                textBox.TextBox.Size = new System.Drawing.Size(200, textBox.TextBox.Height);
                textBox.TextBox.Leave += TextBox_Leave;
            }

            return textBox;
        }
    }

    public Zaldaren.Ribbon.Items.WidgetBase Widget => TextBox;

    public RibbonAccessibilityAltTextCommand()
    {
        QuickAccessKey = "AL";
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // The cast gives null when there is no single shape or when the shape is not an
        // IAccessibleShape.
        var accessibleShape = AccessibleShape as IAccessibleShape;

        Enabled = accessibleShape?.IsAccessible ?? false;
        TextBox.DefaultValue = accessibleShape?.NameForAltText ?? string.Empty;

        if (accessibleShape is not null)
        {
            // Example: empty AltText with NameForAltText "Picture 3" shows "Picture 3".
            TextBox.TextBoxText = string.IsNullOrEmpty(accessibleShape.AltText)
                ? accessibleShape.NameForAltText
                : accessibleShape.AltText;
        }
        else
        {
            TextBox.TextBoxText = string.Empty;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The widget exists only after TextBox has been read, so this check also covers a command
        // that never built it.
        if (disposing && textBox is not null)
        {
            textBox.Dispose();
            textBox = null;
        }
    }

    private void TextBox_Leave(object sender, System.EventArgs e)
    {
        // Writing is skipped while the command is updating or suspended, but Update still runs at
        // the end.
        if (!IsUpdating && !Suspended)
        {
            if (AccessibleShape is IAccessibleShape shape)
            {
                // The default name maps back to empty, so a shape that uses its default never
                // stores a copy of it.
                var altText = TextBox.TextBoxText == shape.NameForAltText ? string.Empty : TextBox.TextBoxText;

                if (shape.AltText != altText)
                {
                    using (var undoGroup = UndoManager?.BeginUndoGrouping(Resources.AlternateText))
                    {
                        undoGroup?.Add(this);

                        shape.AltText = altText;
                    }
                }
            }
        }

        Update();
    }
}
