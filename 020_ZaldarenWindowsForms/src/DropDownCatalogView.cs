/*
 * Catalog view used inside the drop-down popup. It loads an embedded PNG strip the first time
 * CatalogBitmap is read, returns that same bitmap on later reads, and disposes it when the view is
 * disposed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace Zaldaren.Windows.Forms;

[ToolboxItem(false)]
public sealed class DropDownCatalogView : CatalogView
{
    private Bitmap catalogbmp;
    public DropDownCatalogView()
    {
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (catalogbmp != null)
            {
                catalogbmp.Dispose();
                catalogbmp = null;
            }
        }
    }

    public Bitmap CatalogBitmap
    {
        get
        {
            if (catalogbmp == null)
            {
                var assembly = GetType().Assembly;
                catalogbmp = (Bitmap)Image.FromStream(assembly.GetManifestResourceStream("Zaldaren.Windows.Forms.Resources.DropDownListItem.png"));
            }
            return catalogbmp;
        }
    }
}
