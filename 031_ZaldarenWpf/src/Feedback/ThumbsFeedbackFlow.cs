/*
 * Runs thumbs-up and thumbs-down feedback: positive feedback is submitted at once, negative
 * feedback first opens the dialog. In both cases the thank-you toast appears only when the submit
 * callback returns true.
 */
using System;
using Zaldaren.Toast;

namespace Zaldaren.Wpf.Feedback
{
    public static class ThumbsFeedbackFlow
    {
        public static void HandlePositive(Func<bool> onSubmit, IToasterService toasterService, string thankYouText)
        {
            if (onSubmit())
            {
                ShowThankYouToast(toasterService, thankYouText);
            }
        }

        public static void HandleNegative(
            Action<Action<FeedbackResult>> showDialog,
            Func<FeedbackResult, bool> onSubmit,
            IToasterService toasterService,
            string thankYouText)
        {
            // A cancelled result skips onSubmit entirely, so neither a submission nor a toast
            // happens.
            showDialog(result =>
            {
                if (result.IsSubmitted && onSubmit(result))
                {
                    ShowThankYouToast(toasterService, thankYouText);
                }
            });
        }

        private static void ShowThankYouToast(IToasterService toasterService, string thankYouText)
        {
            toasterService.Pop(ToastType.Info, thankYouText, 5000);
        }
    }
}
