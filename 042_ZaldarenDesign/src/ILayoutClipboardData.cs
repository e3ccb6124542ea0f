/*
 * XML-serializable clipboard payload holding a list of layouts.
 */
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface ILayoutClipboardData : IClipboardDataBase, IXSerializable
{
    #region properties
    List<ILayout> Layouts { get; }
    #endregion
}
