/*
 * Carries the built lifetime scope to ContainerBuilt event subscribers.
 */
using System;
using Autofac;

namespace Zaldaren.Configuration;

public sealed class ContainerEventArgs(ILifetimeScope container) : EventArgs
{
    public ILifetimeScope Container { get; } = container;
}
