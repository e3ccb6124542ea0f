/*
 * Registers a feature service whose IsAvailable checks whether a feature's name is in the given
 * set. The service is published through Instances.FeatureService.
 */
using System.Collections.Generic;
using Autofac;

namespace Zaldaren.Configuration;

public sealed class MinimalFeatureServiceModule(ISet<string> enabledFeatureNames) : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        var minimalFeatureService = new MinimalFeatureService(enabledFeatureNames);
        // RegisterInstance shares the one object built above, and AutoActivate makes OnActivated
        // run as the container is built.
        builder.RegisterInstance(minimalFeatureService)
            .As<IFeatureService>()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(args => { Instances.FeatureService = args.Instance; });
    }
}
