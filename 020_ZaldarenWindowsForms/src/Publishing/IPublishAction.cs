/*
 * Base publish action: icon, name and visibility, all read-only.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IPublishAction
    {
        Image Icon { get; }
        string Name { get; }
        bool Visible { get; }
    }
}
