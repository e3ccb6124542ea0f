/*
 * Contract with a single Initialize call taking no arguments and returning nothing.
 */
namespace Zaldaren.Wpf;

public interface IApplicationInitializer
{
    void Initialize();
}
