/*
 * Button model for the connection status that is always visible and enabled, so its change events
 * keep no handlers; executing it opens the connection-status help link and returns an already
 * completed task.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class ZaldarenStatusButton : IButton
    {
        public bool Visible => true;
        public bool Enabled => true;
        public string Text => Zaldaren.Resources.Properties.Resources.LearnMoreDotDotDot;
        public event EventHandler VisibleChanged { add { } remove { } }
        public event EventHandler EnabledChanged { add { } remove { } }

        public Task ExecuteAsync()
        {
            Instances.InProductContent.OpenHelpLink(InProductContentId.ZaldarenConnectionStatus);
            return Task.FromResult(true);
        }
    }
}
