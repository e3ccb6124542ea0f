/*
 * Button-based word bank item whose editability can be switched on or off.
 */
using Zaldaren.Design.Shapes.Controls;

namespace Zaldaren.Design.Shapes.Controls
{
    public interface IWordBankItemShape : IButtonBaseShape
    {
        bool Editable { get; set; }
    }
}
