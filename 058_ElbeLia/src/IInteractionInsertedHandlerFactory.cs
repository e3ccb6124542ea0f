/*
 * Factory contract whose Create returns an IInteractionInsertedHandler for new interactions.
 */
namespace ElbeLia;

public interface IInteractionInsertedHandlerFactory
{
    IInteractionInsertedHandler Create();
}
