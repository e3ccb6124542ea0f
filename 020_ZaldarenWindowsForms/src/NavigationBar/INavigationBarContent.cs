/*
 * Marks navigation bar content through a single read-only ShowFlag.
 */
namespace Zaldaren.Windows.Forms.NavigationBar
{
    public interface INavigationBarContent
    {
        bool ShowFlag { get;}
    }
}
