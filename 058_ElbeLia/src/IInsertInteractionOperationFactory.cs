/*
 * Factory contract whose Create returns an IInsertInteractionOperation to execute.
 */
namespace ElbeLia;

public interface IInsertInteractionOperationFactory
{
    IInsertInteractionOperation Create();
}
