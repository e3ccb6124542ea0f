/*
 * Identifies a motion path by Guid, with a display name and editor group text.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    public interface IMotionPath
    {
        string DisplayName { get; }

        Guid Guid { get; }

        string EditorGroup { get; }
    }
}
