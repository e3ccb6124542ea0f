using System;
using Autofac;
using Autofac.Builder;

namespace Zaldaren.Ioc;

/// <summary>
/// Registration shorthands for the parameters of one registration.
/// </summary>
public static class RegistrationBuilderExtensions
{
    /// <summary>
    /// Fills every constructor parameter of the given type with the service registered under the key.
    /// </summary>
    public static IRegistrationBuilder<TLimit, TReflectionActivatorData, TStyle> WithKeyedParameter<TLimit, TReflectionActivatorData, TStyle>(
        this IRegistrationBuilder<TLimit, TReflectionActivatorData, TStyle> builder,
        Type serviceType,
        object serviceKey)
        where TReflectionActivatorData : ReflectionActivatorData
    {
        return builder.WithParameter(
            (parameter, _) => parameter.ParameterType == serviceType,
            (_, context) => context.ResolveKeyed(serviceKey, serviceType));
    }
}
