/*
 * A gallery button that holds one DecisionAttempts value and uses that value's description as its
 * label. It has a 66 by 22 minimum size and 2 pixels of padding on each side.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonAttemptsComboItem : GalleryButton
{
    private DecisionAttempts attempt;

    public RibbonAttemptsComboItem(DecisionAttempts attempt)
    {
        MinimumSize = new(66, 22);

        Padding = new WidgetEdges(2, 2, 2, 2);

        this.attempt = attempt;

    }

    public DecisionAttempts Attempt
    {
        get { return attempt; }
        set { attempt = value; }
    }

    public override string Text
    {
        // The label is looked up from Attempt on every read, so text passed to the setter goes to
        // the base but is never what this getter returns.
        get { return DecisionAttemptsInfo.GetDescription(Attempt); }
        set { base.Text = value; }
    }
}
