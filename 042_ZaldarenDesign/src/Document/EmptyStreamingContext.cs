using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Document;

/// <summary>
/// The reading context of XML that has no package behind it (clipboard data, undo data, copies):
/// elements become objects through the program's class factory, there are no parts or media to
/// look up, and the version is this program's file version. Deserialized is raised once, when the
/// context is disposed after the reading.
/// </summary>
public sealed class EmptyStreamingContext : IXContext
{
    private readonly Stack<IPartContainer> containers = new();
    private bool disposed;

    public EmptyStreamingContext(bool ignoreDesignMetaData = true, bool isUndoData = false)
    {
        IgnoreDesignMetaData = ignoreDesignMetaData;
        IsUndoData = isUndoData;
    }

    public bool IgnoreDesignMetaData { get; }

    public bool IsUndoData { get; }

    public event EventHandler? Deserialized;

    public Version Version { get; } = new EnvironmentOperations().FileVersion;

    public ModelWriterContextState State => IsUndoData ? ModelWriterContextState.None : ModelWriterContextState.Clipboard;

    public object Context => this;

    public bool UseLegacyDeserializer => false;

    public IMediaDataPart GetMediaDataPart(string targetName) => null;

    public void Push(IPartContainer container) => containers.Push(container);

    public IPartContainer Pop() => containers.Count > 0 ? containers.Pop() : null;

    public IPart GetPartById(string partId) => null;

    // Media stay in the project and are written by reference (EmptyWriter adds no media part), so
    // every media part counts as present and the writers that check first write none.
    public bool MediaDataPartExists(string targetName) => true;

    public bool ContainsWrittenFeature(string manifestFeatureName) => false;

    public bool ContainsSavedFeature(IManifestFeature manifestFeature) => false;

    public bool ContainsWrittenFeature(IManifestFeature manifestFeature) => false;

    public object Save() => containers.ToArray();

    public IXContext Restore(object state)
    {
        containers.Clear();
        if (state is IPartContainer[] saved)
        {
            for (var i = saved.Length - 1; i >= 0; i--)
            {
                containers.Push(saved[i]);
            }
        }
        return this;
    }

    /// <summary>
    /// The class factory makes the object that the element names; null where it knows none.
    /// </summary>
    public T Create<T>(XElement xelement) where T : class =>
        Instances.ClassFactory?.CreateInstance(xelement, this) as T;

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }
        disposed = true;
        Deserialized?.Invoke(this, EventArgs.Empty);
    }
}
