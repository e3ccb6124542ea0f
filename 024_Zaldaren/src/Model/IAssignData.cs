/*
 * CopyData hands out an IHistoryState and AssignData takes one back, so the two pair up around the
 * same state type.
 */
namespace Zaldaren.Model;

public interface IAssignData
{
    IHistoryState CopyData();
    void AssignData(IHistoryState state);
}
