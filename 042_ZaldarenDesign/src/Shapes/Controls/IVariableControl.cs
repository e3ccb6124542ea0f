/*
 * History-tracked control bound to a settable variable. It exposes the control's value, a change
 * event, whether renaming is allowed, and its slide.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes.Controls
{
    public interface IVariableControl : Zaldaren.Model.IHistoryData
    {
        IControlVariable Variable { get; set; }
        event EventHandler ValueChanged;
        float ControlValue { get; }
        bool CanRenameVariable { get; }
        bool IsStateShape { get; }
        ISlideBase Slide { get; }


    }
}
