namespace Zaldaren.Runtime.Serialization;

using System;
using System.Xml.Linq;
using Zaldaren.Model;
using Package;

public interface IXContext : IModelWriterContext, IDeserializable, IDisposable
{
    /// <summary>
    /// Occurs when this instance has been deserialized
    /// </summary>
    event EventHandler? Deserialized;

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <value>
    /// The version.
    /// </value>
    Version Version { get; }

    bool ContainsSavedFeature(IManifestFeature manifestFeature);
    bool ContainsWrittenFeature(IManifestFeature manifestFeature);
    /// <summary>
    /// Save returns an opaque state object. Pass that same value back to Restore, which returns the
    /// resulting context.
    /// </summary>
    object Save();
    IXContext Restore(object state);
    T Create<T>(XElement xelement) where T : class;
}
