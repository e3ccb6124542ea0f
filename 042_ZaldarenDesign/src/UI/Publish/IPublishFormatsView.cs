/*
 * View contract for choosing a publish format. It raises an event when the format, the
 * mobile-player choice or the downloading choice changes, and receives its starting values through
 * SetState. The caller enables or disables two options through write-only properties and shows the
 * view modally over a parent window.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Publish
{
    public interface IPublishFormatsView
    {
        event EventHandler<EventArgs<bool>> AllowDownloadingChanged;
        event EventHandler<EventArgs<PublishFormat>> PublishFormatChanged;
        event EventHandler<EventArgs<bool>> UseMobilePlayerChanged;

        bool UseMobilePlayerEnabled { set; }
        bool AllowDownloadingEnabled { set; }

        void SetState(PublishFormat publishFormat, bool useMobilePlayer, bool allowDownloading);
        DialogResult ShowDialog(IWin32Window parent);
    }
}
