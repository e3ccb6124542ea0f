/*
 * Ties a themed toggle switch to a command in both directions. Command updates set the text,
 * enabled state, visibility, checked state, icon and badge of the switch, and any change to the
 * switch's checked state is written back into the command. The constructor applies the theme font
 * and colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Metro;
using Ribbons = Zaldaren.Ribbon.Items;
using SWLib = System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Specialized toggle switch for use on ribbons.
/// </summary>
public sealed class RibbonToggleSwitch : ToggleSwitch, ICommandControl
{
    private ICommand? command;

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonToggleSwitch"/> class.
    /// </summary>
    public RibbonToggleSwitch()
    {
        this.Font = MetroTheme.DefaultFont;
        
        // configure the colors
        this.OnColor = MetroTheme.ColorTable.BaseColor;
        this.OffColor = MetroTheme.ColorTable.BackgroundLight;
        this.OffBorderColor = MetroTheme.ColorTable.ButtonTextDisabledColor;

        this.BadgeBackColor = System.Drawing.ColorTranslator.FromHtml("#0098EB");
        this.BadgeForeColor = Color.White;
    }

    /// <summary>
    /// Gets or sets the command whose state this switch shows and updates.
    /// </summary>
    [Browsable(false)]
    public ICommand? Command
    {
        get { return command; }
        set
        {
            // Reassigning the same command does nothing; otherwise the old subscription is removed
            // before the new command is hooked up and applied.
            if (object.ReferenceEquals(command, value)) return;

            if (command != null) command.Updated -= OnCommandUpdated;

            command = value;
            if (command != null)
            {
                command.Updated += OnCommandUpdated;
                Update(command);
            }
        }
    }
    public override SuperToolTip? ToolTip
    {
        get
        {
            var description = this.command?.GetTooltip(this);
            // With no command, or an empty command tooltip, whatever tooltip was set directly is
            // returned unchanged.
            if (string.IsNullOrEmpty(description)) return base.ToolTip;
                
            // Created once and stored in the base property, then refreshed from the command text
            // on each read.
            var tooltip = base.ToolTip ?? (base.ToolTip = new SuperToolTip(string.Empty));

            // Only the first bar splits the text, so any later bars stay in the description.
            var components = description.Split(new[]{'|'},2);
            tooltip.FeatureName = SuperToolTipHelper.IndentFeatureName(components[0]);
            tooltip.Description = components.Length > 1 ? components[1] : string.Empty;
            tooltip.ShowHelp = command?.ShowF1 ?? true;
                
            return tooltip;
        }

        set => base.ToolTip = value;
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
        base.OnCheckedChanged(e);
        if (this.command != null)
        {
            // Also runs when Update copies the command's own Checked value, which writes the same
            // state back.
            this.command.Checked = this.Checked;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        this.Command = null; // deregister
    }

    private void OnCommandUpdated(object sender, CommandEventArgs e)
    {
        Update(e.Command);
    }

    private void Update(ICommand updatedCommand)
    {
        // update the state
        this.Enabled = updatedCommand.Enabled;
        this.Visible = updatedCommand.Visible;

        this.Text = updatedCommand.Text;
        this.AccessibleName = updatedCommand.Text;
        this.Checked = updatedCommand.Checked;
        this.Icon = updatedCommand.Image;
            
        // A command with no badge type clears the badge text.
        this.BadgeText = updatedCommand.BadgeType is { } badgeType ? FeatureBadge.GetText(badgeType) : null;
    }
}
