/*
 * Holds one entry for a themed combo box: a text, an optional payload object and Guid, an owned
 * copy of an image, and flags that decide whether the entry is a group header and whether it can
 * be picked. Several read-only properties (Value, DisplayName, Description, IsHeader) forward to
 * Object, Text and IsGroup, while Name and TypeName always return an empty string. Disposal
 * releases the image copy and drops the payload reference.
 */
using System;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroComboBoxItem : DisposableBase,
    IMetroComboBoxItem
{
    private System.Drawing.Image image;
    /// <summary>
    /// Nullable so that a value that was never set differs from an explicit one; CanSelect shows
    /// how the two combine.
    /// </summary>
    private bool? canSelect;
    private System.Drawing.ContentAlignment contentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
    private int itemHeight = 24;

    /// <summary>
    /// Leaves IsEnabled false and Guid empty, so an item built this way is not selectable until
    /// IsEnabled or CanSelect is set to true.
    /// </summary>
    public MetroComboBoxItem()
    {
    }

    public MetroComboBoxItem(string text, bool isgroup)
        : this(Guid.Empty, null, text, isgroup)
    {
    }

    public MetroComboBoxItem(object obj, string text, bool isgroup)
        : this(Guid.Empty, obj, text, isgroup)
    {
    }

    /// <summary>
    /// isEnabled defaults to true, so the shorter constructors produce enabled items.
    /// </summary>
    public MetroComboBoxItem(Guid objectGuid, object obj, string text, bool isgroup, bool isEnabled = true)
    {
        this.Guid = objectGuid;
        this.Object = obj;
        this.Text = text;
        this.IsGroup = isgroup;
        this.IsEnabled = isEnabled;
    }

    public Guid Guid { get; protected set; }

    public object Object { get; set; }

    public string Text { get; set; }

    public string Warning { get; set; }

    public virtual bool IsGroup { get; set; }

    public override string ToString()
    {
        return this.Text;
    }

    public System.Drawing.Image Image
    {
        get
        { return image; }
        set
        {
            // The stored image is a copy, so assigning the same source image again still makes a
            // new copy; only assigning the stored instance itself, or null twice, is skipped.
            if (image != value)
            {
                var oldObj = image;
                if (value == null)
                {
                    image = null;
                }
                else
                {
                    // Copying into a new Bitmap means the item owns its image and the caller keeps
                    // the original; the previous copy is disposed only after the swap.
                    image = new System.Drawing.Bitmap(value);
                }

                if (oldObj is not null)
                {
                    oldObj.Dispose();
                }
            }
        }
    }

    public System.Drawing.ContentAlignment ImageAlignment
    {
        get
        { return contentAlignment; }
        set
        { contentAlignment = value; }
    }

    public bool CanSelect
    {
        get
        {
            // An explicit true always allows selection, but an explicit false does not block it,
            // because the default rule still applies. For example, CanSelect = false on an enabled
            // non-group item still returns true, while a group header is selectable only with
            // CanSelect = true.
            return (canSelect is not null && canSelect.Value) || (!this.IsGroup && this.IsEnabled);
        }
        set { canSelect = value; }
    }

    public string DisplayName
    {
        get
        { return this.Text; }
    }

    public string Name
    {
        get
        {
            return string.Empty;
        }
    }

    public string TypeName
    {
        get
        {
            return string.Empty;
        }
    }

    protected override void DisposeManagedResources()
    {
    }

    protected override void DisposeUnmanagedResources()
    {
        // Disposes the item's own bitmap copy; the payload in Object is only released, not
        // disposed.
        if (this.image != null)
        {
            this.image.Dispose();
            this.image = null;
        }

        this.Object = null;
    }

    public object Value
    {
        get
        {
            return this.Object;
        }
    }

    public string Description
    {
        get { return DisplayName; }
    }

    public bool IsHeader
    {
        get
        {
            return IsGroup;
        }
    }

    public bool IsEnabled { get; set; }

    public int ItemHeight
    {
        get
        {
            return itemHeight;
        }

        set
        {
            this.itemHeight = value;
        }
    }
}
