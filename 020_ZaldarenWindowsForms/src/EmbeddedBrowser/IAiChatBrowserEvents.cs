/*
 * Exposes one event, ChatRequested, which carries plain EventArgs and no data.
 */
using System;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser
{
    public interface IAiChatBrowserEvents
    {
        event EventHandler ChatRequested;
    }
}
