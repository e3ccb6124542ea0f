using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// The answer items of a choice or scale shape, kept in a collection that records undo history.
/// </summary>
public interface IAnswers : IThreadSafeList<IAnswerItem>
{
    /// <summary>
    /// The items as an element of the given name, one child a item.
    /// </summary>
    XElement CreateXElement(IXWriter writer, XName name);
}
