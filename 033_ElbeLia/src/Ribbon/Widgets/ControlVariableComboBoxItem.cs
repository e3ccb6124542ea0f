/*
 * Represents one project variable as an entry in the control variable combo box, with the
 * variable's name as its text. It draws a highlight over its background while it is the owning
 * combo box's selected item.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using System.Drawing;

namespace ElbeLia.Ribbon.Widgets;

public sealed class ControlVariableComboBoxItem : GalleryButton
{
    private IVariable? variable;
    private readonly ControlVariableComboBox combobox;

    public IVariable? Variable
    {
        get { return variable; }
        set { variable = value; }
    }

    protected override void DrawBackground(RenderingContext context)
    {
        base.DrawBackground(context);

        // Compared by reference against the owner's current selection, so exactly the selected
        // entry gets the highlight.
        if (ReferenceEquals(combobox.SelectedItem, this))
        {
            DrawHighlight(context, Bounds, 0.6, 0.6);
        }
    }
    void InitializeComponent()
    {
        MinimumSize = new Size(67, 13);
        Padding = new WidgetEdges(2, 1, 2, 1);
    }

    public ControlVariableComboBoxItem(ControlVariableComboBox comboBox)
    {
        this.combobox = comboBox;

        InitializeComponent();
    }
    public ControlVariableComboBoxItem(ControlVariableComboBox comboBox, IVariable? variable) : this(comboBox)
    {
        this.variable = variable;

        Text = variable.Name;
    }
}
