/*
 * Each control shape instance gets a new random answer GUID when it is constructed, plus delete
 * and copy permissions that start as true.
 */
using System;

namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    public abstract class ControlShapeModel : SwfBaseShapeModel
    {
        [SchemaAttribute("ansG")]
        public SimpleTypes.GuidValue AnswerGuid { get; set; } = System.Guid.NewGuid();

        [SchemaAttribute("canDel")]
        public SimpleTypes.BooleanValue CanDelete { get; set; } = true;

        [SchemaAttribute("canCopy")]
        public SimpleTypes.BooleanValue CanCopy { get; set; } = true;
    }
}
