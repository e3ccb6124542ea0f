/*
 * Shows publish-time warnings as WinForms message boxes and turns the button the user picks into a
 * PublishInteractionOutcome. Each prompt looks up its owning form through the supplied delegate.
 * When there is no form, it throws PublishInteractionRequiredException carrying the kind and
 * message, so a caller without a UI receives the question as an exception. A call made from
 * another thread is re-dispatched to the form's thread with Invoke, and the same method runs again
 * there. Every prompt except the unpublishable-content one shows a single OK button, so once shown
 * it reports Proceed.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish
{
    internal sealed class WinFormsPublishInteraction : IPublishInteraction
    {
        /// <summary>
        /// The delegate is called anew on every prompt, so the form is found when a dialog is
        /// needed; a null result is handled by the null-conditional access.
        /// </summary>
        readonly Func<IPublishTargetBase> ui;

        public WinFormsPublishInteraction(Func<IPublishTargetBase> ui)
        {
            this.ui = ui;
        }

        public PublishInteractionOutcome PromptForInvalidOutputFolder(string message)
        {
            return ShowAcknowledgement(PublishInteractionKind.InvalidOutputFolder, message);
        }

        public PublishInteractionResult PromptForUnpublishableContent(string message)
        {
            var parentForm = GetParentForm(PublishInteractionKind.UnpublishableContent, message);
            if (parentForm.InvokeRequired)
            {
                // Invoke blocks until the nested call has run on the UI thread and returns its
                // boxed result, which is cast back here.
                return (PublishInteractionResult)parentForm.Invoke(
                    (Func<PublishInteractionResult>)(() => PromptForUnpublishableContent(message)));
            }

            // The ref parameter fills this from the dialog's check box labelled with the
            // DontShowAgain text, and it is returned alongside the outcome.
            var dontPublish = false;
            var dialogResult = MessageBoxEx.Show(parentForm,
                message, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, ref dontPublish, Zaldaren.Resources.Properties.Resources.DontShowAgain);

            return new PublishInteractionResult(ToOutcome(dialogResult, MessageBoxButtons.OKCancel), dontPublish);
        }

        public PublishInteractionOutcome PromptForHlsFallback(string message)
        {
            return ShowAcknowledgement(PublishInteractionKind.HlsFallback, message);
        }

        public PublishInteractionOutcome PromptForAiTutorUnavailable(string message)
        {
            return ShowAcknowledgement(PublishInteractionKind.AiTutorUnavailable, message);
        }

        public PublishInteractionOutcome PromptForPublishPathTooLong(string message)
        {
            return ShowAcknowledgement(PublishInteractionKind.PublishPathTooLong, message);
        }

        public PublishInteractionOutcome PromptForPublishDirectoryNotFound(string message)
        {
            return ShowAcknowledgement(PublishInteractionKind.PublishDirectoryNotFound, message);
        }

        public PublishInteractionOutcome PromptForDirectoryPreparationPathTooLong(string message)
        {
            return ShowAcknowledgement(PublishInteractionKind.DirectoryPreparationPathTooLong, message);
        }

        public PublishInteractionOutcome PromptForDirectoryPreparationFailure(string message)
        {
            return ShowAcknowledgement(PublishInteractionKind.DirectoryPreparationFailure, message);
        }

        /// <summary>
        /// With MessageBoxButtons.OK any result counts as Proceed. Otherwise Retry gives Retry;
        /// Cancel, Abort and No give Cancel; None, OK, Ignore and Yes give Proceed; any other value
        /// falls to Cancel. For example, OKCancel closed with OK gives Proceed, and closed with
        /// Cancel gives Cancel.
        /// </summary>
        internal static PublishInteractionOutcome ToOutcome(DialogResult dialogResult, MessageBoxButtons buttons)
        {
            if (buttons == MessageBoxButtons.OK)
            {
                return PublishInteractionOutcome.Proceed;
            }

            switch (dialogResult)
            {
                case DialogResult.Retry:
                    return PublishInteractionOutcome.Retry;
                case DialogResult.Cancel:
                case DialogResult.Abort:
                case DialogResult.No:
                    return PublishInteractionOutcome.Cancel;
                case DialogResult.None:
                case DialogResult.OK:
                case DialogResult.Ignore:
                case DialogResult.Yes:
                    return PublishInteractionOutcome.Proceed;
                default:
                    return PublishInteractionOutcome.Cancel;
            }
        }

        PublishInteractionOutcome ShowAcknowledgement(PublishInteractionKind interactionKind, string message)
        {
            var parentForm = GetParentForm(interactionKind, message);
            if (parentForm.InvokeRequired)
            {
                return (PublishInteractionOutcome)parentForm.Invoke(
                    (Func<PublishInteractionOutcome>)(() => ShowAcknowledgement(interactionKind, message)));
            }

            // The result is mapped with MessageBoxButtons.OK, so it becomes Proceed whatever the
            // box returns.
            var dialogResult = MessageBoxEx.Show(parentForm, message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return ToOutcome(dialogResult, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Throws rather than returning null, so each prompt either gets a form to show its dialog
        /// on or raises the exception carrying its kind and message.
        /// </summary>
        Form GetParentForm(PublishInteractionKind interactionKind, string message)
        {
            var parentForm = ui()?.ParentForm;
            if (parentForm == null)
            {
                throw new PublishInteractionRequiredException(interactionKind, message);
            }

            return parentForm;
        }
    }
}
