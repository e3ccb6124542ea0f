/*
 * Contract for a hook: install, uninstall, query state, invoke original.
 */
namespace Zaldaren.Windows.Forms.Metro.Detour
{
    internal interface IHook
    {
        bool IsInstalled { get; }
        object CallOriginal(params object[] args);
        bool Install();
        bool Uninstall();
    }
}
