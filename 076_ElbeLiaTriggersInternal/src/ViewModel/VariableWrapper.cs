/*
 * Adapts a variable to IVariableWrapper by forwarding reads and writes of its data to the wrapped
 * LegacyVariable, so a change made through the wrapper lands on that variable. Collection
 * notifications, serialization, cloning, disposal, renaming and the capability checks throw
 * NotSupportedException. The owner and value events accept handlers without keeping them. The only
 * state of its own is IsResults, computed once in the constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class VariableWrapper : IVariableWrapper
{
    /// <summary>
    /// The prefix is matched ordinally, so "Results.Score" counts as a results variable and
    /// "results.Score" does not.
    /// </summary>
    private const string ResultsPrefix = "Results.";

    public IUndoManager UndoManager { get; }
        
    public Guid Guid => LegacyVariable.Guid;

    public int Index { get => LegacyVariable.Index; set => LegacyVariable.Index = value; }

    /// <summary>
    /// The collection owner is the wrapped variable's owner, and assigning it here changes that
    /// variable's Owner.
    /// </summary>
    IThreadSafeList ICollectionItem.Owner { get => LegacyVariable.Owner; set => LegacyVariable.Owner = value; }

    string ICollectionItem.UniqueKey => LegacyVariable.UniqueKey;
        
    Guid ICollectionItem.VersionGuid => LegacyVariable.VersionGuid;

    int ICollectionItem.Version => LegacyVariable.Version;

    bool ICollectionItem.IsDisposing => LegacyVariable.IsDisposing;
    
    bool ICollectionItem.IsDisposed => LegacyVariable.IsDisposed;
        
    object ICollectionItem.SyncRoot => LegacyVariable.SyncRoot;

    void ICollectionItem.SetVersion(Guid id)
    {
        LegacyVariable.SetVersion(id);
    }
        
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        throw new NotSupportedException();
    }
        
    /// <summary>
    /// Any caller that sends these collection notifications to the wrapper gets
    /// NotSupportedException.
    /// </summary>
    void ICollectionItem.NotifyOwnerChanging(OwnerChangeReason reason)
    {
        throw new NotSupportedException();
    }

    void ICollectionItem.NotifyOwnerChanged(OwnerChangeReason reason)
    {
        throw new NotSupportedException();
    }

    void ICollectionItem.NotifyAdded()
    {
        throw new NotSupportedException();
    }

    void ICollectionItem.NotifyRemoved()
    {
        throw new NotSupportedException();
    }

    string ICollectionItem.GetAbsoluteKey(object context)
    {
        throw new NotSupportedException();
    }

    string ICollectionItem.GetRelativeKey(ICollectionItem oTarget, object context)
    {
        throw new NotSupportedException();
    }

    void ICollectionItem.SetOwnerInternal(IThreadSafeList newOwner)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Public Name is read-only. Writing IVariable.Name renames the wrapped variable, while SetName
    /// throws.
    /// </summary>
    public string Name => LegacyVariable.Name;

    /// <summary>
    /// Adding or removing a handler does nothing, and the wrapper raises neither OwnerChanging nor
    /// OwnerChanged.
    /// </summary>
    public event OwnerChangeEventHandler OwnerChanging
    {
        add { }
        remove { }
    }

    public event OwnerChangeEventHandler OwnerChanged
    {
        add { }
        remove { }
    }

    /// <summary>
    /// Unlike the public events above, these explicit events throw when a handler is added or
    /// removed.
    /// </summary>
    event EventHandler ICollectionItem.Removed
    {
        add => throw new NotSupportedException();
        remove => throw new NotSupportedException();
    }

    event EventHandler ICollectionItem.Disposing
    {
        add => throw new NotSupportedException();
        remove => throw new NotSupportedException();
    }

    event GuidChangedEventHandler ICollectionItem.GuidChanged
    {
        add => throw new NotSupportedException();
        remove => throw new NotSupportedException();
    }

    public string PropertyPath
    {
        get => LegacyVariable.PropertyPath;
        set => LegacyVariable.PropertyPath = value;
    }

    /// <summary>
    /// Through IVariable, type and data type can be set, while the public properties below only
    /// read them; both act on the wrapped variable.
    /// </summary>
    VariableType IVariable.VariableType
    {
        get => LegacyVariable.VariableType;
        set => LegacyVariable.VariableType = value;
    }

    VariableDataType IVariable.VariableDataType
    {
        get => LegacyVariable.VariableDataType;
        set => LegacyVariable.VariableDataType = value;
    }

    string IVariable.Name
    {
        get => LegacyVariable.Name;
        set => LegacyVariable.Name = value;
    }

    public VariableType VariableType => LegacyVariable.VariableType;

    public bool IsResults { get; }

    public VariableDataType VariableDataType => LegacyVariable.VariableDataType;

    VariableAccess IVariable.VariableAccess => LegacyVariable.VariableAccess;

    string IVariable.DefaultValue => LegacyVariable.DefaultValue;

    public string Value
    {
        get => LegacyVariable.Value;
        set => LegacyVariable.Value = value;
    }

    /// <summary>
    /// ValueChanged also discards its handlers, so a write through Value raises nothing on the
    /// wrapper.
    /// </summary>
    public event VariableChangedEventHandler ValueChanged
    {
        add { }
        remove { }
    }

    int IVariable.UseCount
    {
        get => LegacyVariable.UseCount;
        set => LegacyVariable.UseCount = value;
    }

    /// <summary>
    /// The random range is passed through as is; the wrapper does not compare RandomMin with
    /// RandomMax.
    /// </summary>
    public int RandomMin
    {
        get => LegacyVariable.RandomMin;
        set => LegacyVariable.RandomMin = value;
    }

    public int RandomMax
    {
        get => LegacyVariable.RandomMax;
        set => LegacyVariable.RandomMax = value;
    }
        
    public bool IsRandom
    {
        get => LegacyVariable.IsRandom;
        set => LegacyVariable.IsRandom = value;
    }

    public bool IsMultiLanguageOnly { get; }

    /// <summary>
    /// The guid can be written only through ICollectionItem, and the write goes to the wrapped
    /// variable, so the public Guid follows it.
    /// </summary>
    Guid ICollectionItem.Guid
    {
        get => LegacyVariable.Guid;
        set => LegacyVariable.Guid = value;
    }
    /// <summary>
    /// These checks throw rather than returning an answer, so the wrapper cannot be asked what may
    /// be done with its variable.
    /// </summary>
    public void SetName(string newName)
    {
        throw new NotSupportedException();
    }

    public bool CanCopy()
    {
        throw new NotSupportedException();
    }

    public bool CanDelete()
    {
        throw new NotSupportedException();
    }

    public bool CanEdit()
    {
        throw new NotSupportedException();
    }

    public bool CanRename()
    {
        throw new NotSupportedException();
    }

    string IVariable.GetValueForLanguage(ILanguage language)
    {
        throw new NotSupportedException();
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        throw new NotSupportedException();
    }

    object ICloneable.Clone()
    {
        throw new NotSupportedException();
    }

    XElement IXElementCreator.CreateXElement(IXWriter writer, XName name)
    {
        throw new NotSupportedException();
    }

    void IXSerializable.ReadXElement(XElement element, IXContext context)
    {
        throw new NotSupportedException();
    }

    void IDeserializationCallback.OnDeserialization(object sender)
    {
        throw new NotSupportedException();
    }

    void IDisposable.Dispose()
    {
        throw new NotSupportedException();
    }

    public IVariable LegacyVariable { get; }

    /// <summary>
    /// LegacyVariable is assigned first because Name reads through it. IsResults is a snapshot: a
    /// variable named "Results.Total" gives true, and renaming it later through IVariable.Name
    /// leaves IsResults as it was. A null variable or a null name makes the constructor throw
    /// NullReferenceException.
    /// </summary>
    public VariableWrapper(IVariable variable)
    {
        LegacyVariable = variable;
        IsResults = Name.StartsWith(ResultsPrefix, StringComparison.Ordinal);
    }


    object IDeepCloneable.DeepClone()
    {
        throw new NotSupportedException();
    }
}
