/*
 * Autofac registration helper for component registrations that take an IPersistence dependency. It
 * passes that type and the key LocationKeys.LocalAppData to WithKeyedParameter, and it returns the
 * resulting builder for further chaining.
 */
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using Autofac.Builder;

namespace Zaldaren.ThreeSixty.Core
{
    internal static class RegistrationBuilderExtensions
    {
        public static IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            WithLocalAppDataPersistence<T>(
                this IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle> builder) =>
            builder.WithKeyedParameter(typeof(IPersistence), LocationKeys.LocalAppData);
    }
}
