/*
 * Hosts a RibbonTextBox inside a ribbon container and binds it to a command. Assigning Command
 * subscribes to its Updated event and applies its state at once, and each later update copies the
 * enabled state, visibility and quick-access key onto the control. The tooltip is rebuilt from the
 * command text on every read, and text changes in the inner box are raised again as this item's
 * TextChanged.
 */
using System;
using System.ComponentModel;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.ToolTips;
using SWLib = System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon;

public class RibbonTextEntry : ControlContainerBase, ICommandControl
{
    #region Fields

    private ICommand _command = null;

    #endregion
    #region Properties

    [Browsable(false)]
    public ICommand Command
    {
        get => _command;
        set
        {
            // When commands are swapped, the old one is unsubscribed before the new one is
            // subscribed, so only the current command can update this item; assigning null just
            // detaches.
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

    public override SuperToolTip ToolTip
    {
        get
        {
            var tooltip = base.ToolTip;
            if (tooltip == null && _command != null && string.IsNullOrEmpty(_command.GetTooltip(this)) == false)
            {
                tooltip = new SuperToolTip(string.Empty);
                base.ToolTip = tooltip;
            }
            if (tooltip != null && _command != null && string.IsNullOrEmpty(_command.GetTooltip(this)) == false)
            {
                var tip = _command.GetTooltip(this);
                // Splits at the first bar only: "Find|Search text" gives feature name "Find" and
                // description "Search text", while "a|b|c" keeps "b|c" as the description.
                var tp = tip.Split(new[]{'|'},2);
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

    protected virtual void Update(ICommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException(nameof(command));
        }
        this.Enabled = command.Enabled;
        this.TextBox.Enabled = this.Enabled;
        this.Visible = command.Visible;
        string quickaccesskey = command.QuickAccessKey;
        if (string.IsNullOrEmpty(quickaccesskey) == false)
        {
            // An empty key leaves the previous key in place instead of clearing it.
            this.QuickAccessKey = quickaccesskey;
        }
    }
    #endregion
    #region Events

    private void command_Updated(object sender, CommandEventArgs e)
    {
        this.Update(e.Command);
    }
    #endregion


    #region Constructor
    public RibbonTextEntry()
        : this(new RibbonTextBox())
    {

    }

    /// <summary>
    /// The control has to be a RibbonTextBox, because TextBox is an as-cast that yields null
    /// otherwise, and it is dereferenced here.
    /// </summary>
    public RibbonTextEntry(SWLib.Control control)
        : base(control)
    {
        this.TextBox.TextChanged += this.TextBox_TextChanged;
    }
    #endregion
    #region Events

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Clearing the command after disposal removes the handler from the command's Updated
        // event.
        this.Command = null;
    }
    public event EventHandler? TextChanged;

    #endregion
    #region Extenders

    public RibbonTextBox TextBox => this.Control as RibbonTextBox;

    public string TextBoxText
    {
        get => TextBox.Text;
        set => TextBox.Text = value;
    }
    #endregion
    #region Events

    private void TextBox_TextChanged(object sender, EventArgs e)
    {
        this.OnTextChanged();
    }

    protected virtual void OnTextChanged()
    {
        TextChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion

}
