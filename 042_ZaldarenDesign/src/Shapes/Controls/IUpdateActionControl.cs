/*
 * Adds a settable update action to history-tracked control data.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls;

public interface IUpdateActionControl : Zaldaren.Model.IHistoryData
{
    DraggableControlUpdateAction UpdateAction { get; set; }
}
