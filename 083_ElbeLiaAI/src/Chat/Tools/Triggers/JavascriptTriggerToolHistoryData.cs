/*
 * Holds the map of trigger Guid to view model id as history data, so undo groups can store it and
 * later put it back. Save hands the object to HistoryState.FromISerializable. Restore reads the
 * stored dictionary back through SetObjectData, replacing the whole map, and then raises Restored
 * so listeners can reapply activation. CreateXElement and ReadXElement write and read the same map
 * as XML, with one item element per entry that carries key and value attributes.
 */
using System.Collections.Concurrent;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.AI.Chat.Tools.Triggers;

internal class JavascriptTriggerToolHistoryData : IHistoryData
{
    /// <summary>
    /// Holds one block id per trigger Guid; SetActive overwrites an earlier id for the same Guid.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, string> activeBlockViews = new ConcurrentDictionary<Guid, string>();

    public event EventHandler Restored;

    public void SetActive(Guid triggerGuid, string blockId)
    {
        activeBlockViews[triggerGuid] = blockId;
    }

    public void Remove(Guid triggerGuid)
    {
        activeBlockViews.TryRemove(triggerGuid, out _);
    }

    public void Clear()
    {
        activeBlockViews.Clear();
    }

    public bool ContainsTrigger(Guid triggerGuid)
    {
        return activeBlockViews.ContainsKey(triggerGuid);
    }

    public IEnumerable<KeyValuePair<Guid, string>> GetActiveBlockViews()
    {
        return activeBlockViews;
    }

    #region ISerializable Members

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The map is copied into a plain Dictionary so the stored value matches the
        // Dictionary<Guid, string> that SetObjectData casts back.
        info.AddValue(
            SerializationConstants.Map,
            activeBlockViews.ToDictionary(
                keyValuePair => keyValuePair.Key,
                keyValuePair => keyValuePair.Value));
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true, false);
    }

    public void Restore(IHistoryState state)
    {
        StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
        // The event is raised only after the map is replaced, so handlers see the restored
        // entries.
        Restored?.Invoke(this, EventArgs.Empty);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        Dictionary<Guid, string> map = (Dictionary<Guid, string>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.Map, typeof(Dictionary<Guid, string>));

        // The map is replaced, not merged, so a missing or null stored dictionary leaves it empty.
        activeBlockViews.Clear();

        if (map != null)
        {
            foreach (KeyValuePair<Guid, string> keyValuePair in map)
            {
                activeBlockViews[keyValuePair.Key] = keyValuePair.Value;
            }
        }
    }

    #endregion

    #region IXSerializable Members

    public XElement CreateXElement(IXWriter writer, XName name = null)
    {
        return activeBlockViews
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value)
            .CreateXElement(name, item => new XElement(
                SerializationConstants.Item,
                new XAttribute(SerializationConstants.Key, item.Key),
                new XAttribute(SerializationConstants.Value, item.Value)));
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        activeBlockViews.Clear();

        // Guid.Parse throws when a key attribute is missing or is not a Guid, and by then the map
        // has already been cleared.
        foreach (KeyValuePair<Guid, string> keyValuePair in element.ToDictionary(
                     item => Guid.Parse((string)item.Attribute(SerializationConstants.Key)),
                     item => (string)item.Attribute(SerializationConstants.Value)))
        {
            activeBlockViews[keyValuePair.Key] = keyValuePair.Value;
        }
    }

    #endregion

    #region Private Classes

    /// <summary>
    /// These names are the keys written into saved history and XML, so renaming one stops data
    /// saved earlier from being read back.
    /// </summary>
    private static class SerializationConstants
    {
        public const string Map = "views";
        public const string Item = "data";
        public const string Key = "key";
        public const string Value = "value";
    }

    #endregion
}
