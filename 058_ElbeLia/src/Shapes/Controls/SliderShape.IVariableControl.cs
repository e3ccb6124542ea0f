/*
 * Blocks deletion of the variable this slider is bound to; the message naming the variable, slider
 * and slide is filled in every time, but it only matters when false is returned.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Shapes.Controls;
namespace ElbeLia.Shapes.Controls;

public partial class SliderShape : IVariableControl, Zaldaren.Design.Shapes.ISlider, IVariableUser // IVariableControl
{
    bool IVariableUser.CanDelete(IVariable var, out string deleteMessage)
    {
        deleteMessage = string.Format(Zaldaren.Design.Properties.Resources.CantDeleteVarXWhileInUsebyX, var.Name, Name, this.Slide.Name);
        return var.Guid != this.variableGuid;
    }
}
