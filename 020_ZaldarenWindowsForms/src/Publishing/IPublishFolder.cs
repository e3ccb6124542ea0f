/*
 * Settable default folder, paired with a change event for it.
 */
using System;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IPublishFolder
    {
        event EventHandler<EventArgs> DefaultFolderChanged;
        string DefaultFolder { get; set; }
    }
}
