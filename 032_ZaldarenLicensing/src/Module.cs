/*
 * Registers the dispatcher and both factories as single instances under their interfaces. The
 * licensor is registered through a helper whose callback stores the created instance in
 * Instances.Licensor, which Factory reads.
 */
using Zaldaren.Ioc;
using Zaldaren.Licensing.Internal.Subscription;
using Autofac;

namespace Zaldaren.Licensing;

/// <summary>
///   Autofac <see cref="Module" />.
/// </summary>
public sealed class Module : global::Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<Dispatcher>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<SignedOutMessageBoxFactory>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<SubscriptionEnforcerFactory>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterAutoActivatingSingleton<Licensor>(args => Instances.Licensor = args.Instance);
    }
}
