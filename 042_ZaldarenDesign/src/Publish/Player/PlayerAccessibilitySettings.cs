/*
 * Holds one accessibility flag, SkipNavigation, which defaults to true. It is written as an XML
 * attribute and as ISerializable data under the key skipnavigation. Save, Restore and the private
 * deserialization constructor all read it back through SetObjectData.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot(ElementName = "accessibilitysettings")]
public sealed class PlayerAccessibilitySettings : IPlayerAccessibilitySettings, IHistoryData, ISerializable
{
    [XmlAttribute("skipnavigation")]
    public bool SkipNavigation { get; set; } = true;

    public PlayerAccessibilitySettings() { }

    public PlayerAccessibilitySettings(
        PlayerAccessibilitySettings other,
        CopyOptions copyOptions)
    {
        SkipNavigation = other.SkipNavigation;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("skipnavigation", SkipNavigation);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The current value is passed as the second argument to GetBoolean together with the key.
        SkipNavigation = info.GetBoolean("skipnavigation", SkipNavigation);
    }

    public IHistoryState Save() => History.HistoryState.FromISerializable(this, true);

    /// <summary>
    /// Wraps the snapshot as the StreamingContext's extra object and reloads the flag from its
    /// Info.
    /// </summary>
    public void Restore(IHistoryState state)
    {
        StreamingContext context = new(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    /// <summary>
    /// The initializer sets true before SetObjectData runs, so true is the value passed to
    /// GetBoolean.
    /// </summary>
    private PlayerAccessibilitySettings(
        SerializationInfo info,
        StreamingContext context) => SetObjectData(info, context);
}
