/*
 * Serializable thread-safe list that carries a version number, can be marked dirty, and raises an
 * event after deserialization.
 */
namespace Zaldaren.Collections
{
    using System;

    using Zaldaren.Collections.Generic;
    using Zaldaren.Runtime.Serialization;    

    public interface ISerializedCollectionBase<T> : IThreadSafeList<T>, IXSerializable, IXElementCreator
    {
        int Version { get; }
        void MakeDirty();
        event EventHandler Deserialized;
    }
}
