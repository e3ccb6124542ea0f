/*
 * Stands in for the message box service without showing any UI, for use in tests and automation.
 * Each Show overload saves the request as a MessageBoxRecord and returns a scripted DialogResult.
 * Results and checkbox values come from two first-in-first-out queues that the test fills with
 * QueueResult and QueueCheckBoxValue before the code under test runs. When a queue is empty, the
 * matching Default property is used instead. Every overload goes through RecordAndReturn; the
 * checkbox overloads then take a checkbox value from the second queue.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Licensing;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Provides a deterministic, non-interactive message box service for tests and automation.
    /// </summary>
    public sealed class NonInteractiveMessageBoxExService : IMessageBoxExService
    {
        /// <summary>
        /// Holds records in call order. ShownMessageBoxes returns a snapshot array, so a collection
        /// read earlier does not change when later message boxes are shown.
        /// </summary>
        private readonly ConcurrentQueue<MessageBoxRecord> shownMessageBoxes = new ConcurrentQueue<MessageBoxRecord>();
        /// <summary>
        /// Each Show call takes one entry, whether or not it has a checkbox. For example, after
        /// queuing Yes and then No, the first call returns Yes, the second returns No, and the
        /// third returns DefaultResult.
        /// </summary>
        private readonly ConcurrentQueue<DialogResult> queuedResults = new ConcurrentQueue<DialogResult>();
        /// <summary>
        /// Only the checkbox overloads take from this queue. It is consumed separately from the
        /// result queue, so the two queues can hold different numbers of entries.
        /// </summary>
        private readonly ConcurrentQueue<bool> queuedCheckBoxValues = new ConcurrentQueue<bool>();

        /// <summary>
        /// Gets or sets the result returned when no queued result is available.
        /// </summary>
        public DialogResult DefaultResult { get; set; } = DialogResult.OK;

        /// <summary>
        /// Gets the message boxes displayed through this service.
        /// </summary>
        public IReadOnlyCollection<MessageBoxRecord> ShownMessageBoxes => shownMessageBoxes.ToArray();

        /// <summary>
        /// Gets or sets the checkbox value returned when no queued value is available.
        /// </summary>
        public bool DefaultCheckBoxValue { get; set; }

        /// <summary>
        /// Queues the next message box result.
        /// </summary>
        /// <param name="result">The result to return.</param>
        public void QueueResult(DialogResult result) => queuedResults.Enqueue(result);

        /// <summary>
        /// Queues the next checkbox value returned from checkbox-enabled overloads.
        /// </summary>
        /// <param name="value">The checkbox value to return.</param>
        public void QueueCheckBoxValue(bool value) => queuedCheckBoxValues.Enqueue(value);

        /// <summary>
        /// Clears recorded message boxes, queued results, and queued checkbox values.
        /// </summary>
        public void Reset()
        {
            // Each loop removes one item per pass until TryDequeue finds the queue empty.
            // DefaultResult and DefaultCheckBoxValue keep their current values.
            while (shownMessageBoxes.TryDequeue(out _))
            {
            }

            while (queuedResults.TryDequeue(out _))
            {
            }

            while (queuedCheckBoxValues.TryDequeue(out _))
            {
            }
        }

        /// <summary>
        /// In every overload, source and owner are accepted but never recorded or used, so tests
        /// cannot check them through ShownMessageBoxes.
        /// </summary>
        public DialogResult Show(string source, IWin32Window owner, string text)
            => RecordAndReturn(text);

        public DialogResult Show(string source, IWin32Window owner, string text, string caption)
            => RecordAndReturn(text, caption);

        public DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
            => RecordAndReturn(text, caption, buttons);

        /// <summary>
        /// maximumSize and customIcon are dropped. The record always stores Button1 as the default
        /// button, because this overload takes no defaultButton.
        /// </summary>
        public DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            string[] buttonText = null, bool messageHasLinks = false, InProductContentId? inProductContentId = null, Size maximumSize = default,
            Image customIcon = null)
            => RecordAndReturn(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, buttonText, messageHasLinks, inProductContentId);

        public DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton)
            => RecordAndReturn(text, caption, buttons, icon, defaultButton);

        public DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, string[] buttonText)
            => RecordAndReturn(text, caption, buttons, icon, defaultButton, buttonText);

        /// <summary>
        /// The incoming value is saved before isChecked is overwritten. The record keeps what the
        /// caller passed in, and the ref gets the scripted value. For example, if the checkbox
        /// queue is empty and DefaultCheckBoxValue is false, a caller passing true gets false back.
        /// </summary>
        public DialogResult Show(string source, IWin32Window owner, string text, ref bool isChecked, string checkBoxText)
        {
            bool inputValue = isChecked;
            DialogResult result = RecordAndReturn(text, checkBoxText: checkBoxText, hasCheckBox: true, inputCheckedValue: inputValue);
            // The checkbox value is taken after RecordAndReturn has already taken the dialog
            // result. The two queues advance one step each per call.
            isChecked = GetNextCheckBoxValue();
            return result;
        }

        public DialogResult Show(string source, IWin32Window owner, string text, string caption, ref bool isChecked, string checkBoxText)
        {
            bool inputValue = isChecked;
            DialogResult result = RecordAndReturn(text, caption, checkBoxText: checkBoxText, hasCheckBox: true, inputCheckedValue: inputValue);
            isChecked = GetNextCheckBoxValue();
            return result;
        }

        public DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, ref bool isChecked,
            string checkBoxText)
        {
            bool inputValue = isChecked;
            DialogResult result = RecordAndReturn(text, caption, buttons, checkBoxText: checkBoxText, hasCheckBox: true, inputCheckedValue: inputValue);
            isChecked = GetNextCheckBoxValue();
            return result;
        }

        /// <summary>
        /// The optional messageHasLinks is forwarded by name. The default button is left at the
        /// RecordAndReturn default of Button1.
        /// </summary>
        public DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            ref bool isChecked, string checkBoxText, bool messageHasLinks = false)
        {
            bool inputValue = isChecked;
            DialogResult result = RecordAndReturn(text, caption, buttons, icon, messageHasLinks: messageHasLinks, checkBoxText: checkBoxText, hasCheckBox: true,
                inputCheckedValue: inputValue);
            isChecked = GetNextCheckBoxValue();
            return result;
        }

        public DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, ref bool isChecked, string checkBoxText)
        {
            bool inputValue = isChecked;
            DialogResult result = RecordAndReturn(text, caption, buttons, icon, defaultButton, checkBoxText: checkBoxText, hasCheckBox: true,
                inputCheckedValue: inputValue);
            isChecked = GetNextCheckBoxValue();
            return result;
        }

        private DialogResult GetNextResult()
        {
            // Falls back to DefaultResult when nothing is queued, so calls that were not scripted
            // still return a value and do not throw.
            return queuedResults.TryDequeue(out DialogResult result) ? result : DefaultResult;
        }

        private bool GetNextCheckBoxValue()
        {
            // Same fallback rule as GetNextResult, but it uses DefaultCheckBoxValue, which is
            // false unless the test sets it.
            return queuedCheckBoxValues.TryDequeue(out bool value) ? value : DefaultCheckBoxValue;
        }

        /// <summary>
        /// The parameter defaults fill in whatever an overload does not pass: no caption, the OK
        /// button, no icon, Button1, and no checkbox. Records from the shorter overloads therefore
        /// still have a value in every field.
        /// </summary>
        private DialogResult RecordAndReturn(
            string text,
            string caption = null,
            MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1,
            string[] buttonText = null,
            bool messageHasLinks = false,
            InProductContentId? inProductContentId = null,
            string checkBoxText = null,
            bool hasCheckBox = false,
            bool inputCheckedValue = false)
        {
            // The result is taken before the record is built, so the record's ReturnedResult
            // always matches the value this call returns.
            DialogResult result = GetNextResult();
            shownMessageBoxes.Enqueue(new MessageBoxRecord
            {
                Text = text,
                Caption = caption,
                Buttons = buttons,
                Icon = icon,
                DefaultButton = defaultButton,
                ButtonText = buttonText,
                MessageHasLinks = messageHasLinks,
                InProductContentId = inProductContentId,
                CheckBoxText = checkBoxText,
                HasCheckBox = hasCheckBox,
                InputCheckedValue = inputCheckedValue,
                ReturnedResult = result
            });
            return result;
        }
    }
}
