/*
 * Exposes a product's platform architecture as the runtime Architecture enum.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IArchitectureAwareProduct
    {
        Architecture PlatformArchitecture { get; }
    }
}
