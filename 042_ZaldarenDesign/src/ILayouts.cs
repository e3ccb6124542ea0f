/*
 * History-tracked collection of layouts with a settable master slide, also a translation node and
 * project node, offering lookup by name or Guid and writing through an IXWriter.
 */
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design;

public interface ILayouts : IHistoryCollectionBase<ILayout>, ITranslationNode, IProjectNode
{
    #region properties
    IMasterSlide MasterSlide { get; set; }
    #endregion

    #region methods
    ILayout GetLayout(string name);

    ILayout GetLayout(Guid guid);

    void WriteXDocument(IXWriter writer);
    #endregion
}
