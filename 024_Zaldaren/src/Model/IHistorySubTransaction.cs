/*
 * Brackets a sub-transaction with paired BeginTransaction and EndTransaction calls.
 */
namespace Zaldaren.Model;

public interface IHistorySubTransaction
{
    void BeginTransaction();

    void EndTransaction();
}
