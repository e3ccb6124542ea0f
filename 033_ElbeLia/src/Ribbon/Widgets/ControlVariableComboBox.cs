/*
 * Lists the current project's system variables of number type and reports which one the user
 * picks. Before each drop-down opens, UpdateSelection rebuilds the items and reselects the item
 * whose variable is the same instance the constructor's lookup delegate returns. When the selected
 * item changes to a non-null item, ControlVariableSelected is raised with that item's variable and
 * a null sender.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace ElbeLia.Ribbon.Widgets;

public sealed class ControlVariableComboBox : RibbonComboBox
{
    private const int DefaultWidth = 140;

    /// <summary>
    /// Called on every refresh to learn which variable should show as selected; a result no item
    /// holds leaves the selection empty.
    /// </summary>
    private readonly Func<IVariable?> variableLookup;

    public event ControlVariableSelectedEventHandler ControlVariableSelected;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnControlVariableSelected(ControlVariableSelectedEventArgs e) => ControlVariableSelected?.Invoke(null, e);
    private void NotifyControlVariableSelected(IVariable? variable) => OnControlVariableSelected(new(variable));

    public void UpdateSelection()
    {
        LoadItems();

        var selectedVariable = variableLookup();

        // Matching is by reference, so a different variable instance with the same name is not
        // selected.
        var selectedItem = Items
            .OfType<ControlVariableComboBoxItem>()
            .FirstOrDefault(item => ReferenceEquals(item.Variable, selectedVariable));
        SelectedItem = selectedItem;
    }

    protected override Size MeasureCore(RenderingContext context) => new(DefaultWidth, 22);
    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);

        if (SelectedItem != null)
        {
            NotifyControlVariableSelected(((ControlVariableComboBoxItem?)SelectedItem)!.Variable);
        }
    }
    protected override void OnBeforeDropDown(EventArgs e)
    {
        base.OnBeforeDropDown(e);

        // Reloading here makes the list reflect variables added or removed since the last opening.
        UpdateSelection();
    }
    private void LoadItems()
    {
        Items.Clear();

        // With no current project the list stays empty, so the drop-down is only 4 pixels tall.
        if (ProjectProvider.Current != null)
        {
            foreach (var variable in ProjectProvider.Current.Variables)
            {
                // Only system variables of number type are offered (the kind the control variable command makes).
                if (variable.VariableDataType == Zaldaren.Enums.VariableDataType.Number && variable.VariableType == Zaldaren.Enums.VariableType.System)
                {
                    Items.Add(new ControlVariableComboBoxItem(this, variable));
                }
            }
        }

        // Each item takes 17 pixels plus 4 of padding, so 3 variables give a height of 3 * 17 + 4
        // = 55.
        DropDownSize = new Size(CalculatedDropDownWidth, Items.Count * 17 + 4);
    }

    public ControlVariableComboBox(Func<IVariable?> variableLookup)
    {
        this.variableLookup = variableLookup;

        Editable = true;
        DisplaySize = new Size(DefaultWidth, 22);
    }
}
