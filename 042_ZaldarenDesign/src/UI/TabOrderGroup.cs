/*
 * Holds the tab order rows of one grid list group as an ordered list of items, each wrapping one
 * shape. Callers fill it from shapes, reorder it by index or by item, and read it back as shapes
 * or as grid list items. Each read builds a fresh list or array, so editing the result leaves the
 * group unchanged. Item equality rests on the wrapped shape, so lookup and removal find an item by
 * its shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.TabOrder;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

internal sealed class TabOrderGroup : IGridListGroup
{
    private readonly IList<TabOrderShapeGridListItem> shapeGridListItems;

    public IList<TabOrderShapeGridListItem> ShapeGridListItems => shapeGridListItems;

    public IList<TabOrderShape> ShapeCollection
    {
        get
        {
            return this.shapeGridListItems.Select(g => g.TabOrderShape).ToList();
        }
    }

    public TabOrderGroup(IList<TabOrderShape> shapes)
    {
        this.shapeGridListItems = new List<TabOrderShapeGridListItem>();
        this.SetShapes(shapes);
    }

    public void SetShapes(IList<TabOrderShape> tabOrderShapes)
    {
        this.shapeGridListItems.Clear();
        // Clearing first and then inserting at i keeps the input order; an empty input leaves the
        // group empty.
        for (var i = 0; i < tabOrderShapes.Count; i++)
        {
            var shape = tabOrderShapes[i];
            this.shapeGridListItems.Insert(i, new TabOrderShapeGridListItem(shape));
        }
    }

    public IGridListItem[] GridListItems => this.shapeGridListItems.Cast<IGridListItem>().ToArray();

    public int IndexOf(TabOrderShapeGridListItem shape)
    {
        return this.shapeGridListItems.IndexOf(shape);
    }

    public void ChangeIndex(int currentIndex, int newIndex)
    {
        // A target below zero or past the last item leaves the order unchanged.
        if (currentIndex == newIndex || newIndex < 0)
        {
            return;
        }

        if (newIndex >= this.shapeGridListItems.Count)
        {
            return;
        }

        TabOrderShapeGridListItem shape = this.shapeGridListItems[currentIndex];
        this.ChangeIndex(shape, newIndex);
    }

    public void ChangeIndex(TabOrderShapeGridListItem shape, int newIndex)
    {
        // Removing shifts later items down before the insert, so moving index 0 to 2 in [A, B, C]
        // gives [B, C, A]; the index check allows at most Count - 1, so the insert still fits
        // after the removal.
        this.shapeGridListItems.Remove(shape);
        this.shapeGridListItems.Insert(newIndex, shape);
    }

    public void AddShape(TabOrderShapeGridListItem selectedShape)
    {
        this.shapeGridListItems.Add(selectedShape);
    }

    public string ID => string.Empty;

    public IGridListItem AddItem()
    {
        throw new NotImplementedException();
    }

    public GdiFont DefaultRTFFont => new("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, 1,
        FontQuality.ClearType, Zaldaren.Runtime.InteropServices.MapMode.MM_TEXT, FontPrecision.Default);

    public System.Drawing.Color DefaultRTFColor => System.Drawing.Color.Black;

    public GdiFont AlternateRTFFont => new("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, 1,
        FontQuality.ClearType, Zaldaren.Runtime.InteropServices.MapMode.MM_TEXT, FontPrecision.Default);

    public System.Drawing.Color AlternateRTFColor => System.Drawing.Color.Red;

    public void RemoveItem(IGridListItem item)
    {
        // Removes the first item whose wrapped shape equals the given item's shape.
        this.shapeGridListItems.Remove((TabOrderShapeGridListItem)item);
    }

    public bool Randomize
    {
        get { return false; }
        set { throw new NotImplementedException(); }
    }

    public int IncludeCount
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public string Title
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public bool Expanded
    {
        get { return true; }
        set { throw new NotImplementedException(); }
    }
}
