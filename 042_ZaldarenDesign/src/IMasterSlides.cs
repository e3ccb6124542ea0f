/*
 * History-tracked collection of master slides with a settable theme, also a translation node and
 * project node, offering lookups by name or Guid, a list lookup by Guid, a slide lookup by Guid
 * and writing through an IXWriter.
 */
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IMasterSlides : IHistoryCollectionBase<IMasterSlide>, ITranslationNode, IProjectNode
{
    #region properties
    ITheme Theme { get; set; }
    #endregion

    #region methods
    IMasterSlide GetMasterSlide(string name);

    IMasterSlide GetMasterSlide(Guid guid);

    IList<IMasterSlide> GetMasterSlides(Guid guid);

    void WriteXDocument(IXWriter writer);

    ISlide GetSlide(Guid guid);
    #endregion
}
