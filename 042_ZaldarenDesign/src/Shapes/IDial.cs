/*
 * Dial that exposes the painter used for its style.
 */
using Zaldaren.Design.Shapes.Controls.Dials;

namespace Zaldaren.Design.Shapes
{
    public interface IDial
    {
        #region Properties

        IDialPainter StylePainter { get; }

        #endregion
    }
}
