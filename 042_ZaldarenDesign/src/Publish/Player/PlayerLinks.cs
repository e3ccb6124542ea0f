/*
 * Holds the player's frame links as a list that is serialized to XML, copied through ObjectCloner,
 * and saved into undo history under a single "items" key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.History;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("links")]
public sealed class PlayerLinks : IHistoryData, ISerializable, ICloneable
{
    private List<PlayerFrameLink> items;

    [XmlArray("items")]
    [XmlArrayItem(typeof(PlayerFrameLink), ElementName = "link")]
    public List<PlayerFrameLink> Items { get => items; set => items = value; }

    /// <summary>
    /// Appends without checking for an existing link with the same text, so duplicates are
    /// possible; returns the new link for further setup.
    /// </summary>
    public PlayerFrameLink AddLink(string link)
    {
        var result = new PlayerFrameLink();
        result.Link = link;
        items.Add(result);
        return result;
    }

    public PlayerFrameLink FindLink(string link)
    {
        // The query is trimmed and upper-cased, while stored links are only upper-cased. Find
        // yields the default value when nothing matches.
        link = link.Trim().ToUpperInvariant();
        return Items.Find(item => item.Link.ToUpperInvariant() == link);
    }

    public PlayerLinks()
    {
        items = new List<PlayerFrameLink>();
    }

    /// <summary>
    /// The list is cloned through ObjectCloner with the given options.
    /// </summary>
    public PlayerLinks(PlayerLinks other, CopyOptions copyOptions)
    {
        Items = ObjectCloner.CloneMember(other.Items, copyOptions);
    }

    public object Clone() => ObjectCloner.Clone(this, CopyOptions.None);

    # region Save/Restore

    private PlayerLinks(SerializationInfo info, StreamingContext context) => SetObjectData(info, context);

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("items", items);
    }

    public IHistoryState Save() => HistoryState.FromISerializable(this);

    public void Restore(IHistoryState state)
    {
        StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    /// <summary>
    /// A restore replaces the whole list with the stored one.
    /// </summary>
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        items = (List<PlayerFrameLink>)Serialization.GetValue(info, "items", typeof(List<PlayerFrameLink>));
    }

    #endregion
}
