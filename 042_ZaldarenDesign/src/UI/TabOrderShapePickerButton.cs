/*
 * Drop-down button whose popup lists one gallery button per shape and raises ShapeSelected with
 * the shapes a user picks. The list given to SetShapes is kept by reference, so AddShape and
 * RemoveShape change the caller's list as well as the popup. Every gallery button measures itself
 * through a shared lambda returning largestShapeButtonSize, which is recomputed on each add and
 * remove, so all buttons take the size of the widest name. An add-all button leads the popup only
 * while it holds two or more shape buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.TabOrder;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI;

/// <summary>
/// Represents a metro button with a pop-up that shows a gallery which the user can use to select shapes from the overall collection.
/// </summary>
internal sealed class TabOrderShapePickerButton : MetroDropDownButton
{
    /// <summary>
    /// Cap on the shared button width, in the units that TextRenderer.MeasureText returns.
    /// </summary>
    private const int MaxButtonWidth = 600;
    private readonly Dictionary<TabOrderShape, TabOrderShapeGalleryButton> shapeButtons = new();
    private readonly TabOrderAddAllShapesGalleryButton addAllButton;
    private IList<TabOrderShape> shapes;
    private Size largestShapeButtonSize = Size.Empty;

    /// <summary>
    /// Called when a shape is selected.
    /// </summary>
    public event TabOrderShapeSelectedHandler ShapeSelected;

    /// <summary>
    /// Initializes a new instance of the <see cref="TabOrderShapePickerButton"/> class.
    /// </summary>
    public TabOrderShapePickerButton()
    {
        this.addAllButton = new TabOrderAddAllShapesGalleryButton();
        this.addAllButton.Activate += this.allShapesButton_Activate;
    }

    internal void SetShapes(IList<TabOrderShape> shapes)
    {
        this.shapes = shapes;
    }

    internal void AddShape(TabOrderShape shape)
    {
        this.shapes.Add(shape);
        this.AddShapeButton(shape, this.Popup);
    }

    internal void RemoveShape(TabOrderShape shape)
    {
        this.shapes.Remove(shape);
        TabOrderShapeGalleryButton button = this.FindButtonForShape(shape);
        if (button != null)
        {
            this.Popup.Items.Remove(button);
            this.shapeButtons.Remove(shape);
            this.largestShapeButtonSize = this.GetLargestShapeButtonSize();
            // Removing s2 from [all, s1, s2] leaves two items, so the add-all button is dropped
            // and only s1 remains.
            if (this.Popup.Items.Count <= 2 && this.Popup.Items.Count > 0 && this.Popup.Items[0] == this.addAllButton)
            {
                this.Popup.Items.RemoveAt(0);
            }
        }

        this.Refresh();
    }

    private Size GetLargestShapeButtonSize()
    {
        // Picks the button with the widest name text; with widths 120 and 750 the result is 600
        // wide and takes the height of the 750-wide name.
        TabOrderShapeGalleryButton button = this.shapeButtons.Values.OrderByDescending(button => button.ShapeNameTextSize.Width).FirstOrDefault();
        if (button == null)
        {
            return Size.Empty;
        }

        return new Size(Math.Min(button.ShapeNameTextSize.Width, MaxButtonWidth), button.ShapeNameTextSize.Height);
    }

    private TabOrderShapeGalleryButton FindButtonForShape(TabOrderShape shape)
    {
        if (this.shapeButtons.ContainsKey(shape))
        {
            return this.shapeButtons[shape];
        }

        return null;
    }

    /// <summary>
    /// Gets the shapes offered by this button.
    /// </summary>
    internal IEnumerable<TabOrderShape> Shapes => this.shapes ?? Enumerable.Empty<TabOrderShape>();

    /// <summary>
    /// Creates a new popup item.
    /// </summary>
    protected override Popup CreatePopup()
    {
        var popup = new RibbonContextPopup();

        // In design mode the popup is created empty.
        if (!IDE.DesignMode)
        {
            foreach (TabOrderShape shape in this.shapes)
            {
                this.AddShapeButton(shape, popup);
            }
        }

        return popup;
    }

    private void AddShapeButton(TabOrderShape shape, Popup popup)
    {
        // A shape that already has a button is skipped, so a duplicate in the list adds no second
        // button.
        if (this.shapeButtons.ContainsKey(shape))
        {
            return;
        }

        var button = new TabOrderShapeGalleryButton(shape, () => this.largestShapeButtonSize);
        button.Activate += this.shapeButton_Activate;
        this.shapeButtons.Add(shape, button);
        this.CheckButtonSize();

        // The first shape goes into an empty popup without the add-all button; the second finds
        // one item and puts add-all in front, giving [all, s1, s2].
        if (popup.Items.Count >= 1 && popup.Items[0] != this.addAllButton)
        {
            popup.Items.Insert(0, this.addAllButton);
        }

        popup.Items.Add(button);
    }

    private void CheckButtonSize()
    {
        this.largestShapeButtonSize = this.GetLargestShapeButtonSize();
    }

    private void shapeButton_Activate(object sender, EventArgs e)
    {
        if (this.ShapeSelected != null)
        {
            var button = (TabOrderShapeGalleryButton)sender;
            this.ShapeSelected.Invoke(this, new TabOrderShapeSelectedArgs(new[] { button.Shape }));
        }
    }

    private void allShapesButton_Activate(object sender, EventArgs e)
    {
        if (this.ShapeSelected != null)
        {
            // The shapes come from the button dictionary, so only shapes that have a button are
            // sent.
            this.ShapeSelected.Invoke(this, new TabOrderShapeSelectedArgs(this.shapeButtons.Values.Select(button => button.Shape).ToArray()));
        }
    }

    internal static void DrawText(Graphics graphics, string text, Font font, Rectangle bounds)
    {
        // Text starts at the left edge, is centred vertically and is cut with an ellipsis at a
        // word break; the brush and format are disposed after drawing.
        using (var b = new SolidBrush(MetroTheme.ColorTable.LabelTextColor))
        using (var format = new StringFormat(StringFormatFlags.NoClip)
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisWord
        })
        {
            graphics.DrawString(text, font, b, bounds, format);
        }
    }
}
