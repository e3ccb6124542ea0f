/*
 * A 70-pixel-wide ribbon combo box with no scroll bar that lists three FeedbackType choices. Its
 * Update method and selection handler do no work beyond the base.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonFeedbackTypeCombo : RibbonComboBox
{
    public RibbonFeedbackTypeCombo() : base()
    {
        DisplaySize = new Size(70, 22);

        // Height fits all three rows (22 pixels plus 4 of padding each, and 2 more) with the
        // scroll bar off.
        DropDownSize = new Size(70, 2 + 3 * (22 + 4));

        ShowScrollBar = false;

        // The items are added in the fixed order None, Decision, Answer, and the drop-down shows
        // them in that order.
        Items.Add(new RibbonFeedbackTypeComboItem(FeedbackType.None));

        Items.Add(new RibbonFeedbackTypeComboItem(FeedbackType.Decision));

        Items.Add(new RibbonFeedbackTypeComboItem(FeedbackType.Answer));
    }

    public void Update()
    {
        
    }

    private void SetCheckedItem()
    {
        
    }

    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);
    }
}
