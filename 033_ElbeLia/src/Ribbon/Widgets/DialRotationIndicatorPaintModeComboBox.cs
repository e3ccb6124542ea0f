/*
 * Lets the user pick a dial rotation indicator paint mode from a fixed list. The list holds every
 * value of the enum with its description and is built once, in the constructor. UpdateSelection
 * selects the item whose mode equals the given value. When the selected item changes to a non-null
 * item, IndicatorPaintModeSelected is raised with its mode and a null sender.
 */
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialRotationIndicatorPaintModeComboBox : RibbonComboBox
{
    private const int DefaultWidth = 65;
    private const int DefaultHeight = 22;
    private const int ItemHeight = 17;
    private const int DropDownPadding = 4;

    public event EventHandler<DialRotationIndicatorPaintMode>? IndicatorPaintModeSelected;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnPaintModeSelected(DialRotationIndicatorPaintMode e) => IndicatorPaintModeSelected?.Invoke(null, e);
    private void NotifyPaintModeSelected(DialRotationIndicatorPaintMode paintMode) => OnPaintModeSelected(paintMode);

    /// <summary>
    /// A null mode, or one with no item, matches nothing and clears the selection.
    /// </summary>
    public void UpdateSelection(DialRotationIndicatorPaintMode? currentPaintMode)
    {
        var selectedItem = Items
            .OfType<DialRotationIndicatorPaintModeComboBoxItem>()
            .FirstOrDefault(item => item.PaintMode == currentPaintMode);
        SelectedItem = selectedItem;
    }

    protected override Size MeasureCore(RenderingContext context) => new(DefaultWidth, DefaultHeight);
    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);

        if (SelectedItem != null)
        {
            NotifyPaintModeSelected(((DialRotationIndicatorPaintModeComboBoxItem?)SelectedItem)!.PaintMode);
        }
    }

    private void LoadItems()
    {
        Items.Clear();

        // Enum.GetValues yields the values in ascending order of their underlying numbers, which
        // sets the item order.
        foreach (DialRotationIndicatorPaintMode paintMode in Enum.GetValues(typeof(DialRotationIndicatorPaintMode)))
        {
            var paintModeDescription = DialRotationIndicatorPaintModeInfo.GetDescription(paintMode);
            Items.Add(new DialRotationIndicatorPaintModeComboBoxItem(this, paintMode, paintModeDescription));
        }

        // Each item takes 17 pixels plus 4 of padding; three modes would give 55.
        DropDownSize = new Size(CalculatedDropDownWidth, Items.Count * ItemHeight + DropDownPadding);
    }

    public DialRotationIndicatorPaintModeComboBox()
    {
        DisplaySize = new Size(DefaultWidth, DefaultHeight);
        // The items are loaded only here, because the set of enum values does not change while the
        // program runs.
        LoadItems();
    }
}
