/*
 * A ribbon combo box that adds no items of its own. Each Update call sizes the drop-down from its
 * two fields and then runs the step that sets the checked item.
 */
using System;
using System.Drawing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonAttemptsCombo : RibbonComboBox
{
    private readonly int dropDownHeight = 2;

    private int dropDownWidth = 70;

    public RibbonAttemptsCombo() : base()
    {
        
    }

    public void Update()
    {
        // The size is rebuilt from the fields on every Update call, so a change to the width shows
        // only after the next call.
        DropDownSize = new Size(dropDownWidth, dropDownHeight);
        SetCheckedItem();
    }

    private void SetCheckedItem()
    {
        
    }

    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);

    }
}
