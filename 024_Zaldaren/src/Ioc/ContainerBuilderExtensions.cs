using System;
using Autofac;
using Autofac.Builder;
using Autofac.Core;

namespace Zaldaren.Ioc;

/// <summary>
/// Registration shorthands used by the modules.
/// </summary>
public static class ContainerBuilderExtensions
{
    /// <summary>
    /// Registers T as a single instance, as itself and as its interfaces, created when the container
    /// is built; onActivated runs once with the new instance (the modules use it to publish the
    /// instance in a static Instances property).
    /// </summary>
    public static IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterAutoActivatingSingleton<T>(
        this ContainerBuilder builder,
        Action<IActivatedEventArgs<T>> onActivated)
        where T : notnull
    {
        return builder.RegisterType<T>()
            .AsSelf()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(onActivated);
    }

    /// <summary>
    /// Registers T as a single instance reachable through each interface it implements.
    /// </summary>
    public static IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterSingletonAsImplementedInterfaces<T>(
        this ContainerBuilder builder)
        where T : notnull
    {
        return builder.RegisterType<T>()
            .AsImplementedInterfaces()
            .SingleInstance();
    }
}
