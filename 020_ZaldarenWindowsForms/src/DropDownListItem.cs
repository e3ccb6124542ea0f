/*
 * Base item for the drop-down list that paints nothing itself; subclasses supply Text, Image and
 * DrawPreview. When the catalog reports a selection change, the item passes itself to its owner
 * popup, which hands it to the owning button.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms;

public class DropDownListItem : CatalogViewItem
{
    public DropDownPopup owner;
    protected Zaldaren.Drawing.Imaging.Layers cataloglayers;
    private DropDownListItemLayer nlayer;

    public DropDownListItem()
    {
    }

    public DropDownListItem(DropDownPopup owner, Zaldaren.Drawing.Imaging.Layers cataloglayers)
    {
        this.cataloglayers = cataloglayers;
        this.owner = owner;
    }

    public virtual string Text => string.Empty;

    public virtual Image Image { get => null; set { } }

    public virtual void DrawPreview(Graphics g, Rectangle rect)
    {
    }

    public override void SelectionChange(params object[] values)
    {
        base.SelectionChange(values);
        if (owner != null)
        {
            owner.DoSelected(this);
        }
    }

    /// <summary>
    /// The layer is created on first read and then kept. The setter ignores assignments, including
    /// the one made by DropDownListItemLayer's constructor, so nlayer is set only here.
    /// </summary>
    public override CatalogViewLayer Layer
    {
        get
        {
            if (nlayer == null)
            {
                nlayer = new DropDownListItemLayer(cataloglayers, this);
            }

            return nlayer;
        }
        set
        {
        }
    }

    /// <summary>
    /// Disposes the layer this item created before the base cleanup runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (nlayer != null)
            {
                nlayer.Dispose();
                nlayer = null;
            }
        }

        base.Dispose(disposing);
    }
}
