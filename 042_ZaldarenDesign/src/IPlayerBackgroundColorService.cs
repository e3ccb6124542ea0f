/*
 * Supplies the notes panel color and the slide background fill and border colors.
 */
using System.Drawing;
namespace Zaldaren.Design;

public interface IPlayerBackgroundColorService
{
    #region properties

    Color NotesPanelColor { get; }

    (Color fillColor, Color borderColor) SlideBackgroundColors { get; }
    #endregion
}
