/*
 * Describes an object taking part in a trigger by Guid, block text, title, shape and assigned
 * flag, with equality and ordering.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerObject : IEquatable<ITriggerObject>, IComparable<ITriggerObject>
    {
        Guid Guid { get; }

        string BlockText { get; }

        bool IsAssigned { get; }

        IShape Shape { get; }

        string Title { get; }
    }
}
