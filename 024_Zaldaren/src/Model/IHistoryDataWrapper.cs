/*
 * Exposes the IHistoryData held by a wrapping object through one getter.
 */
namespace Zaldaren.Model;

public interface IHistoryDataWrapper
{
    IHistoryData HistoryData { get; }
}
