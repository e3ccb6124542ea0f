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

        // Fixed 26 height with the scroll bar off, regardless of the three items.
        DropDownSize = new Size(70, 26);

        ShowScrollBar = false;

        // Items are added in this order: None, Decision, Answer.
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
