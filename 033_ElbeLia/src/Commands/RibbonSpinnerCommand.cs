/*
 * Base class for ribbon commands that are edited through a numeric spinner. OnUpdate pushes Value
 * into the spinner, showing DefaultValue as indeterminate when Value is null. User edits come back
 * through SpinnerValueChanged, which writes Value inside an undo group that is kept across changes
 * until the text box validates. Subclasses supply the transaction name, the enable rule, the value
 * and the default.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Windows.Forms;

namespace ElbeLia.Commands;

public abstract class RibbonSpinnerCommand : BaseCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// Reused so that consecutive spinner changes append to one undo grouping. It is set to null on
    /// Validated so that the next edit starts a new grouping.
    /// </summary>
    private Zaldaren.Undo.IUndoGroup undoGroup;

    protected abstract string TransactionName { get; }

    protected abstract bool ShouldEnableCommand { get; }

    protected abstract float? Value { get; set; }

    protected abstract float DefaultValue { get; }

    protected RibbonSpinnerCommand()
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && ShouldEnableCommand;
        if (Enabled)
        {
            // Example: when Value is null, the spinner shows DefaultValue with Indeterminate set.
            // When Value is 2.5, it shows 2.5 with Indeterminate cleared.
            var value = Value;
            Spinner.Value = value ?? DefaultValue;
            Spinner.Indeterminate = value == null;
        }
        else
            Spinner.Indeterminate = true;
    }

    protected virtual void EnlistInTransaction(Zaldaren.Undo.IUndoGroup currentUndoGroup)
    {
        // no-op by default.
    }

    private void SpinnerValueChanged(object sender, EventArgs e)
    {
        // Skips changes raised while the command is updating the spinner or is suspended, so
        // OnUpdate's own writes do not loop back into Value.
        if (IsUpdating || Suspended)
            return;

        using (undoGroup = UndoManager.BeginOrAppendToUndoGrouping(undoGroup, TransactionName))
        {
            EnlistInTransaction(undoGroup);
            Value = Spinner.ValueAsFloat;
        }

        Update();
    }

    private static void SpinnerKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter) SlideView.Focus();
    }

    #region IRibbonWidgetCommand implementation

    /// <summary>
    ///   The spinner.
    /// </summary>
    private RibbonSpinner spinner;

    public RibbonSpinner Spinner
    {
        get
        {
            // Built once on first access, so the handlers below are attached only once.
            if (spinner == null)
            {
                spinner = new RibbonSpinner
                {
                    Command = this,
                    Minimum = -9999,
                    Maximum = 9999,
                    Increment = 1,
                    DecimalPlaces = 2
                };
                spinner.ValueChanged += SpinnerValueChanged;
                spinner.SpinButtonEx.TextBox.KeyDown += SpinnerKeyDown;
                spinner.SpinButtonEx.Validated += (s, e) => { undoGroup = null; };
            }

            return spinner;
        }
    }

    public Zaldaren.Ribbon.Items.WidgetBase Widget => Spinner;

    #endregion IRibbonWidgetCommand implementation

    #region IDisposable implementation

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (spinner != null)
            {
                spinner.Dispose();
                spinner = null;
            }
        }
    }

    #endregion IDisposable implementation
}
