/*
 * Gives an optional project Guid and lets callers mark the project dirty.
 */
using System;

namespace Zaldaren.Design
{
    public interface IProjectFileProvider
    {
        Guid? ProjectGuid { get; }
        void MakeDirty();
    }
}
