using Autofac;
using Zaldaren.Configuration;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// Resolves services from the application's container (ContainerFactoryBase.Container).
    /// </summary>
    internal static class AutofacContainer
    {
        public static T Resolve<T>() => ContainerFactoryBase.Container.Resolve<T>();
    }
}
