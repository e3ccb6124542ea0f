/*
 * Contract with a single argument-free Launch call.
 */
namespace Zaldaren.Wpf;

public interface ILauncher
{
    void Launch();
}
