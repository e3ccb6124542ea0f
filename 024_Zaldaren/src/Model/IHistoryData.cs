/*
 * Serializable data that saves itself to an IHistoryState and restores from one.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Model;

public interface IHistoryData : ISerializable
{
    IHistoryState Save();

    void Restore(IHistoryState state);
}
