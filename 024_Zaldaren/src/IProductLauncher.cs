/*
 * Launches a Product, defaulting to an empty channel and X86 architecture, returning a bool.
 */
using Zaldaren.Model;
using System.Runtime.InteropServices;

namespace Zaldaren
{
    public interface IProductLauncher
    {
        bool Launch(Product product, string productChannel = "", Architecture launchArchitecture = Architecture.X86);
    }
}
