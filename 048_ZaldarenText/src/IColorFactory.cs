/*
 * Resolves TextColor values to System.Drawing colours, optionally through a per-paragraph factory.
 */
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text {
    public interface IColorFactory {
        Color GetColor(TextColor textColor);
        IColorFactory GetParagraphColorFactory(int paragraphIndex);
    }
}
