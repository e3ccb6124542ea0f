/*
 * Represents one paint mode as an entry in the paint mode combo box, with the mode's description
 * as its text. It keeps a reference to its owning combo box so it can draw a highlight over its
 * background while it is that box's selected item. This is the same drawing scheme the control
 * variable entries use.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using System.Drawing;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialRotationIndicatorPaintModeComboBoxItem : GalleryButton
{
    private DialRotationIndicatorPaintMode paintMode;
    private readonly DialRotationIndicatorPaintModeComboBox combobox;

    public DialRotationIndicatorPaintMode PaintMode
    {
        get { return paintMode; }
        set { paintMode = value; }
    }

    protected override void DrawBackground(RenderingContext context)
    {
        base.DrawBackground(context);

        // Compared by reference against the owner's selection, so only the selected entry is
        // highlighted.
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

    public DialRotationIndicatorPaintModeComboBoxItem(DialRotationIndicatorPaintModeComboBox comboBox)
    {
        this.combobox = comboBox;

        InitializeComponent();
    }
    public DialRotationIndicatorPaintModeComboBoxItem(DialRotationIndicatorPaintModeComboBox comboBox, DialRotationIndicatorPaintMode paintMode, string? paintModeDescription) : this(comboBox)
    {
        this.paintMode = paintMode;

        // The description may be null, in which case the entry shows no caption.
        Text = paintModeDescription;
    }
}
