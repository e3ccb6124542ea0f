using Autofac;
using Autofac.Core;
using Autofac.Core.Registration;
using Autofac.Core.Resolving.Pipeline;
using Zaldaren.Model;

namespace Zaldaren.Ioc;

/// <summary>
/// Calls Initialize on every component that implements IInitializable as soon as the container
/// has created it.
/// </summary>
public sealed class InitializableRegistrationModule : Autofac.Module
{
    protected override void AttachToComponentRegistration(IComponentRegistryBuilder componentRegistry, IComponentRegistration registration)
    {
        registration.PipelineBuilding += (_, pipeline) =>
            pipeline.Use(PipelinePhase.Activation, MiddlewareInsertionMode.EndOfPhase, (context, next) =>
            {
                next(context);
                if (context.NewInstanceActivated)
                {
                    (context.Instance as IInitializable)?.Initialize();
                }
            });
    }
}
