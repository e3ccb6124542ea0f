using Autofac;

namespace Zaldaren;

/// <summary>
/// Resolves from the lifetime scope of the component it is given to (it is made for each
/// dependency), so services registered in that scope are found.
/// </summary>
internal sealed class Resolver(ILifetimeScope scope) : IResolver
{
    public bool IsRegistered<T>() => scope.IsRegistered<T>();

    public T Resolve<T>() => scope.Resolve<T>();

    public TReturn ResolveWithParameter<TReturn, TParameter>(TParameter parameter) =>
        scope.Resolve<TReturn>(new TypedParameter(typeof(TParameter), parameter));
}
