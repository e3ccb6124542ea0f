/*
 * Narrows the non-generic ICloneable so that Clone returns T rather than object.
 */
using System;

namespace Zaldaren
{
    public interface ICloneable<out T> : ICloneable
    {
        new T Clone();
    }
}
