/*
 * Creates GdiFont instances from family name, em size and style.
 */
using Zaldaren.Drawing.Text;
using System.Drawing;

namespace Zaldaren.Text {
    public interface IFontFactory {
        GdiFont Create(string familyName, float emSize, FontStyle style);
    }
}
