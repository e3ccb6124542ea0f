/*
 * Abstract base for ribbon commands that edit a number through a spinner. The spinner is built on
 * first access with a range of 0 to 9999, integer steps and a suffix. Each user change is passed
 * to the subclass's SetValue inside an undo grouping whose handle is kept in a field. That field
 * is cleared when the spin box is validated or when the grouping ends. While SetValue runs, a
 * related command, the width command by default, is suspended and then resumed.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Windows.Forms;

#nullable enable

namespace Zaldaren.Design.Commands.Ribbon;

public abstract class RibbonSpinnerCommand : BaseCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// Holds the open undo group between value changes. It is cleared by the Validated handler and
    /// by the grouping's own callback, so the next change starts a new group.
    /// </summary>
    private Zaldaren.Undo.IUndoGroup? undoGroup;
    private RibbonSpinner? spinner;

    public RibbonSpinner Spinner
    {
        get
        {
            if (spinner is not null)
            {
                return spinner;
            }

            spinner = CreateSpinnerControl();
            spinner.Command = this;
            // The defaults are 0 to 9999 in steps of 1 with no decimals, so a typed 12.6 cannot be
            // kept as a fraction here. Subclasses can change the control only through
            // CreateSpinnerControl and SpinnerSuffix.
            spinner.Minimum = 0;
            spinner.Maximum = 9999;
            spinner.Increment = 1;
            spinner.DecimalPlaces = 0;
            spinner.Suffix = SpinnerSuffix;
            spinner.ValueChanged += SpinnerValueChanged;
            spinner.SpinButtonEx.TextBox.KeyDown += SpinButtonExKeyDown;
            spinner.SpinButtonEx.Validated += (s, e) => undoGroup = null;
            return spinner;
        }
    }

    public Zaldaren.Ribbon.Items.WidgetBase Widget => Spinner;

    protected virtual string SpinnerSuffix => Zaldaren.Design.Properties.Resources.PixelsShort;

    protected virtual string UndoTransactionName => Zaldaren.Design.Properties.Resources.ResizeObject;

    protected RibbonSpinnerCommand()
    {
    }

    protected virtual RibbonSpinner CreateSpinnerControl()
    {
        return new RibbonSpinner();
    }

    protected override void OnExecute(params object?[] values)
    {
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && spinner != null)
        {
            spinner.Dispose();
            spinner = null;
        }
    }

    protected virtual ICommand? GetCommandToSuspend()
    {
        return Command.GetCommand<RibbonShapeWidthCommand>();
    }

    protected abstract void SetValue(float newValue);

    private void SpinnerValueChanged(object? sender, EventArgs e)
    {
        // Changes that happen while the command is updating or suspended are skipped, so they do
        // not write back to the model or open an undo group.
        if (IsUpdating || Suspended)
        {
            return;
        }

        using (UndoManager.BeginUndoGrouping(ref undoGroup, UndoTransactionName, () => undoGroup = null))
        {
            // The companion command is suspended during the write. The finally block resumes it
            // even if SetValue throws.
            ICommand? commandToSuspend = GetCommandToSuspend();

            if (commandToSuspend is not null)
            {
                commandToSuspend.Suspend();
            }

            try
            {
                SetValue(Spinner.ValueAsFloat);
            } finally
            {
                if (commandToSuspend is not null)
                {
                    commandToSuspend.Resume();
                }
            }
        }
    }

    void SpinButtonExKeyDown(object? sender, KeyEventArgs e)
    {
        // Enter moves focus from the spin text box to the slide view.
        if (e.KeyCode == Keys.Enter)
        {
            SlideView.Focus();
        }
    }
}
