/*
 * Context menu entry with an enabled flag, text, image and an async action.
 */
using System.Drawing;
using System.Threading.Tasks;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface IContextMenuItem
    {
        bool Enabled { get; }
        string Text { get; }
        Image Image { get; }
        Task ExecuteAsync();
    }
}
