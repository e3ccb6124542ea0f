/*
 * A serializable, history-tracked shape list that adds shapes and finds the last numbers used for
 * a base name.
 */
using System.Runtime.Serialization;
using Zaldaren.Model;

namespace Zaldaren.Model;

public interface IShapeList : IHistoryData, ISerializable
{
    void Add(IShapeItem shape);

    int FindLastNumberedName(string baseName);

    int FindLastTypeNameId(string baseName);
}
