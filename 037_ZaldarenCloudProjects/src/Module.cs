/*
 * Registers CloudProjectSyncRouter with Autofac as the single shared ICloudProjectSync, created as
 * soon as the container is built.
 */
using Zaldaren.ThreeSixty.Model;
using Autofac;

namespace Zaldaren.CloudProjects;

public sealed class Module : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder
            .RegisterType<CloudProjectSyncRouter>()
            .As<ICloudProjectSync>()
            .SingleInstance()
            .AutoActivate();
    }
}
