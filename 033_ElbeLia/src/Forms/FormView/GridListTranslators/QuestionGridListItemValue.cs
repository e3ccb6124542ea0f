/*
 * A grid-list cell for a question that also holds an interaction reference. Its image comes from
 * the slide translator when there is one, and Refresh asks the owning row to repaint.
 */
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.FormView.GridListTranslators;

public sealed class QuestionGridListItemValue : GridListItemValue
{
    public IInteractionBaseShape Interaction { get; set; }

    private readonly GridListSlideTranslator translator;

    public override Image Image
    {
        // The value stored by the setter is never returned: the getter gives the translator's
        // image, or null with no translator.
        get => this.translator == null ? null : this.translator.GridListDisplayImage;
        set => base.Image = value;
    }

    public QuestionGridListItemValue(string dataId, GridListSlideTranslator translator) : base(dataId)
    {
        this.translator = translator;
    }

    /// <summary>
    /// Does nothing until the cell belongs to an item that has a row.
    /// </summary>
    public void Refresh()
    {
        if (this.Item != null && this.Item.Row != null)
        {
            this.Item.Row.Invalidate();
        }
    }
}
