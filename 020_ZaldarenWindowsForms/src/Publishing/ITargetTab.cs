/*
 * Tab holding one publish target, able to validate and invalidate.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface ITargetTab
    {
        IPublishTarget Target { get; }
        bool NotifyValidating();
        void Invalidate();
    }
}
