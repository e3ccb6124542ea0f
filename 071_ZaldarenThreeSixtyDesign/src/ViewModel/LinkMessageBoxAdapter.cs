/*
 * Shows a message box through MessageBoxEx on behalf of WPF callers. It translates the WPF image
 * and link button enums into their Windows Forms equivalents and reduces the dialog result to a
 * yes-or-no answer.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using System;
using System.Windows;
using WinForms = System.Windows.Forms;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public sealed class LinkMessageBoxAdapter : IWpfLinkMessageBox
    {
        public bool? Show(string title, string text)
        {
            // The short form always shows a single OK button with the Hand (error) icon.
            return Show(title, text, LinkMessageBoxButtons.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// An unmapped button or image value throws ArgumentOutOfRangeException before any dialog
        /// appears.
        /// </summary>
        public bool? Show(string title, string text, LinkMessageBoxButtons linkMessageBoxButtons, MessageBoxImage messageBoxImage = MessageBoxImage.Asterisk)
        {
            WinForms.MessageBoxIcon icon = MapMessageBoxIcon(messageBoxImage);
            WinForms.MessageBoxButtons buttons = MapMessageBoxButtons(linkMessageBoxButtons);
            
            // OK, Yes and Retry count as acceptance and return true; No, Cancel or any other
            // result returns false, so null is never returned despite the nullable type.
            switch (MessageBoxEx.Show(text, title, buttons, icon))
            {
                case WinForms.DialogResult.OK:
                case WinForms.DialogResult.Yes:
                case WinForms.DialogResult.Retry:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// YesNoCancel maps to YesNo, so callers get two buttons, and the answer
        /// still reads as true or false.
        /// </summary>
        WinForms.MessageBoxButtons MapMessageBoxButtons(LinkMessageBoxButtons linkButton)
        {
            switch (linkButton)
            {
                case LinkMessageBoxButtons.OK:
                    return WinForms.MessageBoxButtons.OK;
                case LinkMessageBoxButtons.YesNo:
                    return WinForms.MessageBoxButtons.YesNo;
                case LinkMessageBoxButtons.RetryCancel:
                    return WinForms.MessageBoxButtons.RetryCancel;
                case LinkMessageBoxButtons.YesNoCancel:
                    return WinForms.MessageBoxButtons.YesNo;
                case LinkMessageBoxButtons.OKCancel:
                    return WinForms.MessageBoxButtons.OKCancel;
                default:
                    throw new ArgumentOutOfRangeException(nameof(linkButton), linkButton, null);
            }
        }

        WinForms.MessageBoxIcon MapMessageBoxIcon(MessageBoxImage image)
        {
            switch (image)
            {
                case MessageBoxImage.None:
                    return WinForms.MessageBoxIcon.None;
                case MessageBoxImage.Hand:
                    return WinForms.MessageBoxIcon.Hand;
                case MessageBoxImage.Question:
                    return WinForms.MessageBoxIcon.Question;
                case MessageBoxImage.Exclamation:
                    return WinForms.MessageBoxIcon.Exclamation;
                case MessageBoxImage.Asterisk:
                    return WinForms.MessageBoxIcon.Asterisk;
                default:
                    // Only the five distinct WPF image values reach a case; any other integer cast
                    // to the enum lands here.
                    throw new ArgumentOutOfRangeException(nameof(image), image, null);
            }
        }
    }
}
