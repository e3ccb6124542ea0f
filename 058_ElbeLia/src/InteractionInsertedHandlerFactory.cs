/*
 * Creates a new, stateless InteractionInsertedHandler on each call to Create.
 */
namespace ElbeLia
{
    public sealed class InteractionInsertedHandlerFactory : IInteractionInsertedHandlerFactory
    {
        public IInteractionInsertedHandler Create()
        {
            return new InteractionInsertedHandler();
        }
    }
}
