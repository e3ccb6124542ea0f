/*
 * Implements IMessageBoxExService by building a MetroMessageBox for each call, copying the
 * caller's arguments onto its properties, and showing it modally over the given owner. The using
 * declaration disposes each dialog when its overload returns. Overloads that take a ref bool turn
 * on the check box, seed it from that value, and write the check box state back after the dialog
 * closes. Only one overload forwards an in-product content id, a custom icon, a maximum size and a
 * start position. The rest pass null for the first two and leave the others at the dialog's
 * defaults.
 */
using System.Drawing;
using System.Windows.Forms;
namespace Zaldaren.Windows.Forms;

using Zaldaren;

using Windows.Forms.Metro;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

/// <summary>
/// Module registers this class as the single IMessageBoxExService instance.
/// </summary>
internal sealed class MessageBoxExService : IMessageBoxExService
{
    /// <summary>
    /// Only source and message text are set, so caption, buttons and icon keep whatever
    /// MetroMessageBox defaults to.
    /// </summary>
    public DialogResult Show(string source, IWin32Window owner, string text)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            MessageText = text,
        };

        // The ShowDialog result is returned unchanged, and the dialog is disposed once the method
        // exits.
        return dialog.ShowDialog(owner);
    }

    public DialogResult Show(string source, IWin32Window owner, string text, string caption)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
        };

        return dialog.ShowDialog(owner);
    }

    public DialogResult Show(
        string source,
        IWin32Window owner,
        string text,
        string caption,
        MessageBoxButtons buttons)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            Buttons = buttons,
        };

        return dialog.ShowDialog(owner);
    }

    /// <summary>
    /// This is the only overload that passes inProductContentId and customIcon to the constructor,
    /// and the only one that sets StartPosition. A null owner centres the dialog on the screen, and
    /// any other owner centres it on that owner.
    /// </summary>
    public DialogResult Show(
        string source,
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        string? []? buttonText = null,
        bool messageHasLinks = false,
        InProductContentId? inProductContentId = null,
        Size maximumSize = default,
        Image? customIcon = null)
    {
        using MetroMessageBox dialog = new(inProductContentId, customIcon)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            Buttons = buttons,
            MessageBoxIcon = icon,
            ButtonText = buttonText,
            StartPosition = owner is null
                ? FormStartPosition.CenterScreen
                : FormStartPosition.CenterParent,
            MessageHasLinks = messageHasLinks,
        };

        // default(Size) is Size.Empty, 0 by 0, so an omitted maximumSize leaves the dialog's own
        // MaximumSize alone. Any other value, for example 600 by 400, caps the dialog at that
        // size.
        if (maximumSize != Size.Empty)
        {
            dialog.MaximumSize = maximumSize;
        }

        // This runs after StartPosition and MaximumSize are assigned, just before showing, so it
        // works on the final configuration.
        dialog.UpdateDefaultStartPositionIfHighDpi();

        return dialog.ShowDialog(owner);
    }

    public DialogResult Show(
        string source,
        IWin32Window owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            Buttons = buttons,
            MessageBoxIcon = icon,
            DefaultButton = defaultButton,
        };

        return dialog.ShowDialog(owner);
    }

    public DialogResult Show(
        string source,
        IWin32Window owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton,
        string? []? buttonText)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            Buttons = buttons,
            MessageBoxIcon = icon,
            DefaultButton = defaultButton,
            ButtonText = buttonText,
        };

        return dialog.ShowDialog(owner);
    }

    /// <summary>
    /// Every check box overload follows the same pattern: ShowCheckBox is forced on, Checked is
    /// seeded from isChecked, and CheckBoxText labels it.
    /// </summary>
    public DialogResult Show(string source, IWin32Window owner, string text, ref bool isChecked,
        string checkBoxText)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            MessageText = text,
            ShowCheckBox = true,
            Checked = isChecked,
            CheckBoxText = checkBoxText,
        };

        // ShowDialog returns only after the dialog closes, so Checked then holds the user's final
        // choice. isChecked is overwritten whatever result came back, Cancel included.
        DialogResult result = dialog.ShowDialog(owner);
        // Checked must be read before the method exits, because the using declaration disposes the
        // dialog at that point.
        isChecked = dialog.Checked;
        return result;
    }

    public DialogResult Show(
        string source,
        IWin32Window owner,
        string text,
        string caption,
        ref bool isChecked,
        string checkBoxText)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            ShowCheckBox = true,
            Checked = isChecked,
            CheckBoxText = checkBoxText,
        };

        DialogResult result = dialog.ShowDialog(owner);
        isChecked = dialog.Checked;
        return result;
    }

    public DialogResult Show(
        string source,
        IWin32Window owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        ref bool isChecked,
        string checkBoxText)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            Buttons = buttons,
            ShowCheckBox = true,
            Checked = isChecked,
            CheckBoxText = checkBoxText,
        };

        DialogResult result = dialog.ShowDialog(owner);
        isChecked = dialog.Checked;
        return result;
    }

    public DialogResult Show(
        string source,
        IWin32Window owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        ref bool isChecked,
        string checkBoxText,
        bool messageHasLinks = false)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            Buttons = buttons,
            MessageBoxIcon = icon,
            ShowCheckBox = true,
            Checked = isChecked,
            CheckBoxText = checkBoxText,
            MessageHasLinks = messageHasLinks,
        };

        DialogResult result = dialog.ShowDialog(owner);
        isChecked = dialog.Checked;
        return result;
    }

    /// <summary>
    /// Here owner may be null and is passed to ShowDialog as is, and StartPosition is not set.
    /// </summary>
    public DialogResult Show(
        string source,
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton,
        ref bool isChecked,
        string checkBoxText)
    {
        using MetroMessageBox dialog = new(default(InProductContentId?), null)
        {
            Source = source,
            Text = caption,
            MessageText = text,
            Buttons = buttons,
            MessageBoxIcon = icon,
            DefaultButton = defaultButton,
            ShowCheckBox = true,
            Checked = isChecked,
            CheckBoxText = checkBoxText,
        };

        DialogResult result = dialog.ShowDialog(owner);
        isChecked = dialog.Checked;
        return result;
    }
}
