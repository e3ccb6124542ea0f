/*
 * Holds one Autofac lifetime scope in a static field shared by every subclass. The Container
 * setter accepts it only once, while subclasses raise the static ContainerBuilt event. Tests can
 * swap the scope directly, skipping the set-once check.
 */
using System;
using Autofac;

namespace Zaldaren.Configuration;

public abstract class ContainerFactoryBase : IContainerFactory
{
    protected static ILifetimeScope? container;
    
    public abstract ILifetimeScope Create();

    public static ILifetimeScope Container {
        // Returns null, without an error, if nothing has been assigned yet.
        get => container!;
        protected internal set
        {
            if (container != null)
            {
                 throw new InvalidOperationException();
            }
            container = value;
        }
    }

    public static event EventHandler<ContainerEventArgs>? ContainerBuilt;

    protected void NotifyContainerBuilt(ILifetimeScope notifyingContainer)
    {
        ContainerBuilt?.Invoke(this, new ContainerEventArgs(notifyingContainer));
    }
                                                                                       
    internal static void UpdateContainerForTests(ILifetimeScope newContainer) => container = newContainer;
}
