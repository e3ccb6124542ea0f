/*
 * Supplies a button variant whose bitmap is loaded once, in the static constructor, from a PNG
 * embedded in the assembly that BaseButton.GetAssembly finds by name. If that assembly is not
 * found, the bitmap stays null. The button also asks for its corners to be included in its region.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Flat button.
    /// </summary>
    [ToolboxItem(true)]
    public class FlatButton : ZaldarenButton
    {
        static FlatButton()
        {
            // find the assembly containing the required resource
            var assembly = BaseButton.GetAssembly("Zaldaren.Drawing");
            if (assembly != null)
            {
                var stream = assembly.GetManifestResourceStream("Zaldaren.Drawing.Resources.FlatButton.png");
                _bitmap = (Bitmap)Image.FromStream(stream);
            }
        }
        /// <inheritdoc />
        protected override Bitmap BitMap => _bitmap;
        /// <inheritdoc />
        protected override bool IncludeCornersInRegion => true;

        static Bitmap _bitmap;
    }
}
