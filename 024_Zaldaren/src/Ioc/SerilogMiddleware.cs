using System;
using System.Linq;
using Autofac;
using Autofac.Core;
using Autofac.Core.Resolving.Pipeline;
using Serilog;

namespace Zaldaren.Ioc;

/// <summary>
/// Gives every component that takes a Serilog ILogger a logger tagged with the component's own
/// type (the SourceContext), instead of the shared root logger.
/// </summary>
internal sealed class SerilogMiddleware : IResolveMiddleware
{
    public PipelinePhase Phase => PipelinePhase.ParameterSelection;

    public void Execute(ResolveRequestContext context, Action<ResolveRequestContext> next)
    {
        var componentType = context.Registration.Activator.LimitType;
        context.ChangeParameters(context.Parameters.Union(new[]
        {
            new ResolvedParameter(
                (parameter, _) => parameter.ParameterType == typeof(ILogger),
                (_, componentContext) => componentContext.Resolve<ILogger>().ForContext(componentType)),
        }));
        next(context);
    }
}
