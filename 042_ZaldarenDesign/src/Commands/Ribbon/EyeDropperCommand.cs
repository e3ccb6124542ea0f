using Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

using Zaldaren.Windows.Forms;
using System;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// A <see cref="CommandBase"/> that allows a <see cref="Color"/> to be selected from the screen using an eyedropper cursor.
/// </summary>
public class EyeDropperCommand : BaseCommand
{
    /// <summary>
    /// White is the starting color until a pick or assignment replaces it.
    /// </summary>
    private Color color = Color.White;

    /// <summary>
    /// Raises the <see cref="ColorChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> structure that contains event data.</param>
    protected virtual void OnColorChanged(EventArgs e) => ColorChanged?.Invoke(this, e);

    /// <summary>
    /// Notifies this command that the color has been changed.
    /// </summary>
    internal void NotifyColorChanged() => OnColorChanged(EventArgs.Empty);

    /// <summary>
    /// Initializes a new instance of the <see cref="EyeDropperCommand"/> class. 
    /// </summary>
    protected EyeDropperCommand() => Image = Properties.Resources.Eyedropper;

    /// <summary>
    /// Gets the text that is displayed on the control.
    /// </summary>
    public override string Text => Properties.Resources.EyeDropperText;

    /// <summary>
    /// Gets the text to use as the tooltip title.
    /// </summary>
    public override string ToolTipTitle => Properties.Resources.EyeDropperTooltipText;

    /// <summary>
    /// Gets the name of the transaction to use for the change.
    /// </summary>
    protected virtual string TransactionName => Properties.Resources.EyeDropperFillTransactionName;

    /// <summary>
    /// Occurs when the selected color is changed.
    /// </summary>
    public event EventHandler ColorChanged;

    /// <summary>
    /// Gets or sets the <see cref="Color"/> that is currently selected.
    /// </summary>
    public Color Color
    {
        // Reading never raises ColorChanged; only the setter does.
        get => color;
        set
        {
            // ColorChanged is raised on every assignment, even when the new value equals the old
            // one. Subclasses apply formatting from OnColorChanged, so setting Color is itself an
            // edit.
            color = value;
            NotifyColorChanged();
        }
    }

    /// <see cref="CommandBase.OnExecute(object[])"/>
    protected override void OnExecute(params object[] values)
    {
        // GetColor fills this by reference. It only counts as a pick when GetColor returns true.
        var currentColor = Color.Empty;

        // A false result, such as a cancelled pick, leaves Color unchanged, raises no event and
        // opens no undo group.
        if (ColorEyeDropper.GetColor(ref currentColor, ModernColorPickerControlViewModel.LastColorFormat))
        {
            // The assignment below triggers OnColorChanged in subclasses, which open their own
            // groupings. Nesting them here keeps a single pick as one undoable step.
            using (UndoManager.BeginUndoGrouping(TransactionName))
            {
                Color = currentColor;
            }
        }
    }

    /// <see cref="CommandBase.OnUpdate()"/>
    protected override void OnUpdate()
    {
        // The base command stays enabled but hidden on every update. Subclasses that do not
        // override OnUpdate inherit this state.
        Enabled = true;
        Visible = false;
    }
}
