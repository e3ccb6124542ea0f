/*
 * Shows tray notifications as toasts, choosing a success or error style from the requested tooltip
 * icon; both overloads keep a toast up for 5000 milliseconds.
 */
using System;
using Zaldaren.Toast;
using System.Windows.Forms;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public class ToastNotifier : ITrayNotifier
    {
        readonly IToasterService toasterService;

        public ToastNotifier(IToasterService toasterService)
        {
            this.toasterService = toasterService;
        }

        public void Show(string text, bool overrideNotificationPreferences = false)
        {
            // Note: handler for overrideNotificationPreferences omitted 

            var toastType = ToastType.SuccessNoClose;

            // The text-only overload always uses the success style and passes no title or click
            // handler.
            toasterService.Pop(toastType, text, displayTimeMilliseconds: 5000);
        }

        public void Show(string title, string text, bool overrideNotificationPreferences = false, Action clickHandler = null, ToolTipIcon toolTipIcon = ToolTipIcon.Info)
        {
            ToastType toastType;

            // Info and None map to the success style, and Warning and Error to the error style;
            // any other value throws before a toast is popped.
            switch (toolTipIcon)
            {
                case ToolTipIcon.Info:
                    // Fall through
                case ToolTipIcon.None:
                    toastType = ToastType.SuccessNoClose;
                    break;
                case ToolTipIcon.Warning:
                    // Fall through
                case ToolTipIcon.Error:
                    toastType = ToastType.ErrorNoClose;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(toolTipIcon), toolTipIcon, null);
            }
            // A null click handler, the default, is passed on unchanged.
            toasterService.Pop(toastType: toastType, text: text, title: title, clickHandler: clickHandler, displayTimeMilliseconds: 5000);
        }
    }
}
