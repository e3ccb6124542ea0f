/*
 * Guid-keyed, enumerable and XML-serializable set of text hyperlinks tied to an IHyperlinkSource;
 * links are read, set, replaced and removed by Guid, and the list can issue a Guid and be marked
 * dirty, validated or cleared.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IHyperlinkList : IEnumerable<ITextHyperlink>, IXElementCreator
{
    #region properties
    ITextHyperlink this[Guid id] { get; set; }

    IHyperlinkSource Source { get; set; }

    int Count { get; }
    #endregion

    #region methods
    void Add(ITextHyperlink link);

    void Remove(Guid id);

    void Replace(Guid oldLinkId, ITextHyperlink newLink);

    void CopyTo(ITextHyperlink[] array, int arrayIndex);

    bool ContainsKey(Guid id);

    Guid NextId();

    void MakeDirty();

    void Validate();

    void Clear();
    #endregion
}
