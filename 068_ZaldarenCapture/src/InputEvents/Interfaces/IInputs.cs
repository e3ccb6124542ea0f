using System;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// The recorded events of a recording, oldest first; readers dequeue them in order.
/// </summary>
public interface IInputs : ICloneable
{
    int Count { get; }
    IInputEvent CreateInputEvent();
    void AddInput(IInputEvent input);
    IInputEvent Peek();
    IInputEvent Dequeue();
    void SortOnIndex();
}
