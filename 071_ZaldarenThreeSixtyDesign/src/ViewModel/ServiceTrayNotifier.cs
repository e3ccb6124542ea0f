/*
 * Listens for notifications sent as camel-case JSON by a service-side notifier. It turns each one
 * into a tray notification with a matching icon and opens the notification's URL when it is
 * clicked. The subscription is made in the constructor, so creating the object is what starts it.
 */
using System;
using System.Windows.Forms;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public sealed class ServiceTrayNotifier
    {
        public ServiceTrayNotifier(IServiceOriginatedNotifier serviceOriginatedNotifier, ITrayNotifier trayNotifier, IUrlHandler urlHandler)
        {
            serviceOriginatedNotifier.OnNotification += ServiceOriginatedNotifierOnOnNotification;
            this.trayNotifier = trayNotifier;
            this.urlHandler = urlHandler;
            serializer = new CamelCaseJsonConvertSerializer();
        }

        void ServiceOriginatedNotifierOnOnNotification(object sender, EventArgs<string> e)
        {
            // The event value is a JSON string whose ToolTipIcon is a remoted enum that must be
            // mapped to the Windows Forms one.
            NotificationArgs args = serializer.Deserialize<NotificationArgs>(e.Value);

            ToolTipIcon toolTipIcon;

            switch (args.ToolTipIcon)
            {
                // A ZaldarenToast notification is shown without an icon, the same as None.
                case RemotedToolTipIcon.ZaldarenToast:
                case RemotedToolTipIcon.None:
                    toolTipIcon = ToolTipIcon.None;
                    break;
                case RemotedToolTipIcon.Info:
                    toolTipIcon = ToolTipIcon.Info;
                    break;
                case RemotedToolTipIcon.Warning:
                    toolTipIcon = ToolTipIcon.Warning;
                    break;
                case RemotedToolTipIcon.Error:
                    toolTipIcon = ToolTipIcon.Error;
                    break;
                default:
                    // An unknown icon value throws, so no notification is shown for it.
                    throw new ArgumentOutOfRangeException();
            }

            trayNotifier.Show(args.Title, args.Text, args.OverrideNotificationPreferences, () =>
            {
                // Checked at click time, so a null or empty URL makes the click do nothing.
                if (!string.IsNullOrEmpty(args.Url))
                {
                    urlHandler.Open(new Uri(args.Url), true);
                }
            }, toolTipIcon);
        }

        readonly ITrayNotifier trayNotifier;
        readonly IUrlHandler urlHandler;
        readonly CamelCaseJsonConvertSerializer serializer;
    }
}
