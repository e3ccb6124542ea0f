/*
 * Registers one product information object, built from the entry assembly's product name and
 * versions, the given product string, and the resolved build configuration and subscription
 * channel information. It is auto-activated and stored in Instances.ProductInformation, where
 * registry paths and other code read it.
 */
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Autofac;

namespace Zaldaren.Configuration;

public sealed class ProductStartUpModule(string productEnumAsString) : Autofac.Module
{
    /// <summary>
    /// These three values are read once, when the module is constructed, not on each resolve.
    /// </summary>
    private readonly string informationalVersion = AssemblyEx.GetEntryAssemblyInformationalVersion();
    private readonly string productName = AssemblyEx.GetEntryAssemblyProductName();
    private readonly System.Version version = AssemblyEx.GetEntryAssemblyVersion();

    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);
        // Because of AutoActivate, both dependencies must be registered by the time the container
        // is built, or the build fails.
        builder.Register(context => new ProductInformationBase(
                context.Resolve<IBuildConfiguration>(),
                context.Resolve<ISubscriptionChannelInformation>(),
                productEnumAsString,
                productName,
                version,
                informationalVersion
            ))
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(args =>
            {
                Instances.ProductInformation = args.Instance;
            });
    }
}
