/*
 * Adapts one tab order shape to a grid list row with two cells: its display name and its alt text.
 * Reading Values builds the cells afresh each time, and a changed alt text cell is written back to
 * the shape through OnItemEvent. Items compare equal when they are of the same type and wrap equal
 * shapes.
 */
using System;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.TabOrder;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

internal sealed class TabOrderShapeGridListItem : IGridListItem
{
    private readonly TabOrderShape tabOrderShape;

    public TabOrderShape TabOrderShape => tabOrderShape;

    public TabOrderShapeGridListItem(TabOrderShape tabOrderShape)
    {
        this.tabOrderShape = tabOrderShape;
    }

    public GridListItemValues Values
    {
        get
        {
            var tvals = new GridListItemValues();

            var val = new GridListItemValue("shapeId")
            {
                Value = this.tabOrderShape.GetDisplayName()
            };
            tvals.Add(val);

            var val1 = new GridListItemValue("altTextId")
            {
                Value = this.tabOrderShape.AltText
            };
            // The alt text of a shape that is on the layout is shown read-only.
            if (this.tabOrderShape.IsOnLayout)
            {
                val1.Editable = false;
            }

            tvals.Add(val1);

            return tvals;
        }
    }

    public GridListItemLinkType Link
    {
        get
        {
            return GridListItemLinkType.none;
        }
        set
        {
        }
    }

    /// <summary>
    /// Joins the shape's container key and unique key with an underscore.
    /// </summary>
    public string ID => $"{TabOrderShapeKeyBuilder.BuildContainerKey(this.tabOrderShape)}_{this.tabOrderShape.UniqueKey}";

    public bool Visible
    {
        get { return true; }
        set { throw new NotImplementedException(); }
    }

    public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
    {
        // Only value changes in the alt text cell reach the shape; the name cell and other event
        // types are ignored.
        if (eventType == GridListItemEvent.ValueChanged && val.DataID == "altTextId")
        {
            this.tabOrderShape.AltText = val.Value.ToString();
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this.GetType() != obj.GetType())
        {
            return false;
        }

        var other = (TabOrderShapeGridListItem)obj;
        if (!Equals(this.tabOrderShape, other.TabOrderShape))
        {
            return false;
        }

        return true;
    }

    public override int GetHashCode()
    {
        // Hashes the wrapped shape alone, which matches Equals.
        return tabOrderShape.GetHashCode();
    }
}
