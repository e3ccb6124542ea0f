/*
 * Creates a new Composition on each call to Create.
 */
namespace Zaldaren.Replay.Platform
{
	internal class CompositionFactory : ICompositionFactory
	{
		public CompositionFactory()
		{
		}

		public virtual IComposition Create()
		{
			return new Composition();
		}
	}
}
