/*
 * Contract for an object whose Create method returns an Autofac lifetime scope.
 */
using Autofac;

namespace Zaldaren.Configuration
{
	public interface IContainerFactory
	{
		ILifetimeScope Create();
	}
}
