/*
 * Holds the glossary's term list and moves it between XML elements, ISerializable data, history
 * snapshots and clones. GetObjectData writes one "terms" entry. SetObjectData reads that entry
 * back and is shared by the serialization constructor and Restore. The Terms getter sorts the
 * stored list in place by Term on every read.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.Model;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Linq;
using System;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Represents all terms and definitions for the glossary
/// </summary>
[Serializable]
[XmlRoot("glossary")]
public sealed class PlayerGlossary : Model.IHistoryData, ISerializable
{
    private List<PlayerGlossaryTerm> terms;

    /// <summary>
    /// The list of <see cref="PlayerGlossaryTerm"/>s
    /// </summary>
    [XmlArray("terms")]
    [XmlArrayItem(typeof(PlayerGlossaryTerm), ElementName="term")]
    public List<PlayerGlossaryTerm> Terms
    {
        get
        {
            // Sorts the backing list itself, so callers receive that same list object, and the
            // order AddTerm appended in is replaced at the next read; current-culture comparison
            // means the order can differ between cultures.
            terms.Sort(delegate(PlayerGlossaryTerm x, PlayerGlossaryTerm y) { return string.Compare(x.Term, y.Term, StringComparison.CurrentCulture); });
            return terms;
        }
        set { terms = value; }
    }

    /// <summary>
    /// Convenience method to add a <see cref="PlayerGlossaryTerm"/> to the collection
    /// </summary>
    public PlayerGlossaryTerm AddTerm(string term, string definition)
    {
        var item = new PlayerGlossaryTerm() {Term = term, Definition = definition};
        // Appends without any duplicate check or sorting, so two entries with the same Term can
        // coexist.
        terms.Add(item);
        return item;
    }

    public PlayerGlossaryTerm FindTerm(string term)
    {
        // A null term throws here. Only the search text is trimmed: with a stored " Apple",
        // FindTerm("apple") compares " APPLE" with "APPLE" and finds nothing. Going through Terms
        // sorts first, so the first match in sorted order is returned.
        term = term.Trim().ToUpperInvariant();
        return Terms.Find(t => t.Term.ToUpperInvariant() == term);
    }

    public PlayerGlossary()
    {
        terms = new List<PlayerGlossaryTerm>();
    }

    public PlayerGlossary(PlayerGlossary other, CopyOptions copyOptions)
    {
        this.terms = ObjectCloner.CloneMember(other.terms, copyOptions);
    }

    #region IXElementBuilder

    public PlayerGlossary(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var xel = new XElement(
            name,
            terms.CreateXElement<PlayerGlossaryTerm>(
                (XName)"terms",
                item => item.CreateXElement(writer, (XName)"term")
            )
        );
        return xel;
    }

    public void ReadXElement(XElement xelement, IXContext context)
    {
        // Replaces any existing terms with those built from the child "terms" element.
        terms = xelement.Element("terms")
            .ToList(item => new PlayerGlossaryTerm(item, context));
    }

    #endregion
    #region ISerializable Members

    private PlayerGlossary(SerializationInfo info, StreamingContext context)
    {
        this.SetObjectData(info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("terms", terms);
    }

    #endregion

    #region IHistoryData Members

    public IHistoryState Save()
    {
        return Zaldaren.History.HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        var ctx = new StreamingContext(StreamingContextStates.Other, state);
        // Passes the history state as the context's additional data and reuses SetObjectData, so
        // the "terms" entry written by GetObjectData is what Restore reads back.
        this.SetObjectData(state.Info, ctx);
    }

    #endregion

    #region ISafeSerializationData Members

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        this.terms = (List<PlayerGlossaryTerm>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "terms", typeof(List<PlayerGlossaryTerm>));
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
        return ObjectCloner.Clone(this);
    }

    #endregion
}
