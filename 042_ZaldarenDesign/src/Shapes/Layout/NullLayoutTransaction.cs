/*
 * Disposable that does nothing, returned when no layout suspension is wanted.
 */
using System;
namespace Zaldaren.Design.Shapes.Layout;

internal struct NullLayoutTransaction : IDisposable
{
    public void Dispose()
    {
    }
}
