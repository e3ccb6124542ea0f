/*
 * Type-keyed lookup: check registration, resolve, or resolve with one typed parameter.
 */
namespace Zaldaren
{
    public interface IResolver
    {
        bool IsRegistered<T>();

        T Resolve<T>();

        TReturn ResolveWithParameter<TReturn, TParameter>(TParameter parameter);
    }
}
