/*
 * A gallery button that holds one FeedbackType value and uses that value's description as its
 * label. It has a 66 by 22 minimum size and 2-pixel padding on every side.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonFeedbackTypeComboItem : GalleryButton
{
    private FeedbackType feedbackType;

    public RibbonFeedbackTypeComboItem(FeedbackType feedbackType)
    {
        MinimumSize = new(66, 22);

        Padding = new WidgetEdges(2, 2, 2, 2);

        this.feedbackType = feedbackType;

    }

    public FeedbackType FeedbackType
    {
        get { return feedbackType; }
        set { feedbackType = value; }
    }

    public override string Text
    {
        // The label is read from FeedbackType each time, so text set through the setter is kept by
        // the base but not returned here.
        get { return FeedbackTypeInfo.GetDescription(FeedbackType); }
        set { base.Text = value; }
    }
}
