/*
 * One object a trigger refers to, with its guid, block text, title, panel section and shape.
 * IEquatable and IComparable let lists compare and sort it.
 */
using System;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerObject :
        IEquatable<ITriggerObject>,
        IComparable<ITriggerObject>
    {
        Guid Guid { get; }
        string BlockText { get; }
        bool IsAssigned { get; }
        IShape Shape { get; }
        string Title { get; }
        PanelSection Section { get; }
    }
}
