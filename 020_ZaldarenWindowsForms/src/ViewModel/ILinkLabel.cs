/*
 * Read-only link label with visibility and text events and a Click method.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public interface ILinkLabel
    {
        event EventHandler VisibleChanged;
        event EventHandler TextChanged;
        bool Visible { get; }
        string Text { get; }
        void Click();
    }
}
