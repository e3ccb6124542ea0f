/*
 * Binds a combo box to a command in the same way as the other ribbon controls here. Assigning
 * Command subscribes to Updated and applies the state at once. Each update copies the image, the
 * inner combo box's enabled state, the visibility, the text and the quick-access key. The tooltip
 * is filled from the command text on every read, and non-empty text is measured with CalcTextSize.
 */
using System;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Graphics = System.Drawing.Graphics;
using Font = System.Drawing.Font;
using Size = System.Drawing.Size;
using SWLib = System.Windows.Forms;
using static Zaldaren.Runtime.InteropServices.gdi32;

namespace Zaldaren.Windows.Forms.Ribbon;


public sealed class RibbonWindowsComboBox : WindowsComboBox, ICommandControl
{
    #region Fields

    private ICommand _command = null;

    #endregion
    #region Public Properties

    [System.ComponentModel.Browsable(false)]
    public ICommand Command
    {
        get => _command;
        set
        {
            // Assigning the same reference is ignored, so the initial update runs only when the
            // command actually changes.
            if (!object.ReferenceEquals(_command, value))
            {
                if (_command != null)
                {
                    _command.Updated -= command_Updated;
                }
                _command = value;
                if (_command != null)
                {
                    _command.Updated += command_Updated;
                    command_Updated(_command, new CommandEventArgs(_command));
                }
            }
        }
    }

    public override SuperToolTip? ToolTip
    {
        get
        {
            var tooltip = base.ToolTip;
            // Creates an empty tooltip only when the command has text for it, and stores it so
            // later reads reuse it.
            if (tooltip == null && _command != null && string.IsNullOrEmpty(_command.GetTooltip(this)) == false)
            {
                tooltip = new SuperToolTip(string.Empty);
                base.ToolTip = tooltip;
            }
            if (tooltip != null && _command != null && string.IsNullOrEmpty(_command.GetTooltip(this)) == false)
            {
                var tip = _command.GetTooltip(this);
                // A count of two cuts at the first bar: "Zoom|Set scale" yields feature "Zoom" and
                // description "Set scale". Text without a bar becomes the whole feature name.
                var tp = tip.Split(new[] { '|' }, 2);
                if (tp.Length > 1)
                {
                    tooltip.FeatureName = SuperToolTipHelper.IndentFeatureName(tp[0]);
                    tooltip.Description = tp[1];
                }
                else
                {
                    tooltip.FeatureName = SuperToolTipHelper.IndentFeatureName(tip);
                    tooltip.Description = string.Empty;
                }
                tooltip.ShowHelp = _command.ShowF1;
            }
            return tooltip;
        }
        set => base.ToolTip = value;
    }

    #endregion
    #region Methods

    private void Update(ICommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException(nameof(command));
        }

        var image = command.Image;
        // Only a different image reference leads to an assignment, which clears Image first and
        // then sets the new one.
        if (!ReferenceEquals(this.Image, image))
        {
            this.Image = null;
            this.Image = image;
        }
        // The enabled state goes to the inner combo box, not to this item.
        this.ComboBox.Enabled = command.Enabled;
        this.Visible = command.Visible;
        this.Text = command.Text;
        string quickaccesskey = command.QuickAccessKey;
        if (string.IsNullOrEmpty(quickaccesskey) == false)
        {
            this.QuickAccessKey = quickaccesskey;
        }
    }

    #endregion
    #region Events

    private void command_Updated(object sender, CommandEventArgs e)
    {
        this.Update(e.Command);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Detaches the Updated handler once the item is disposed.
        this.Command = null;
    }

    #endregion
    #region Drawing
    protected override void DrawForeground(RenderingContext context)
    {
        base.DrawForeground(context);
    }
    #endregion
    #region Text Measurement

    protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
    {
        // Empty text falls back to the base measurement.
        if (text.Length > 0)
        {
            return CalcTextSize(graphics, text, font);
        }
        else
        {
            return base.MeasureText(graphics, text, font, textFormat);
        }
    }

    #endregion

}
