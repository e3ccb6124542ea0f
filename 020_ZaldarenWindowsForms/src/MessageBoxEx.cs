using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Autofac;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Provides static factory methods for showing message boxes.
///
/// Overloads that omit an explicit owner obtain it from
/// <see cref="Splash.Win32Window" />, so they do not require
/// the caller to supply an <see cref="IWin32Window" />.
/// </summary>
/// <remarks>
/// <para>
/// Compiler service attributes are used on the <c>MessageBoxEx.Show</c>
/// methods so that the calling member and file are known at reporting time.
/// </para>
/// </remarks>
public static class MessageBoxEx
{
    /// <summary>
    /// The service is resolved from the container on every call, with nothing stored in a static
    /// field. The container must therefore already be built before the first message box is shown,
    /// and replacing the registration takes effect on the next call.
    /// </summary>
    static IMessageBoxExService Service =>
        ContainerFactoryBase.Container.Resolve<IMessageBoxExService>();

    /// <summary>Returns <c>true</c> when <paramref name="result" /> represents an affirmative user response (OK or Yes).</summary>
    public static bool IsPositiveResult(DialogResult result) =>
        result == DialogResult.OK || result == DialogResult.Yes;

    /// <summary>
    /// The owner window obtained from <see cref="Splash.Win32Window" />.
    /// Returns <c>null</c> when the window is a control that requires invoking
    /// from the current thread.
    /// </summary>
    public static IWin32Window? Owner
    {
        // Callers on a background thread get null instead of a window they could not safely parent
        // a dialog to, because a Control may only be used from the thread that created it.
        get
        {
            // The value is read fresh on every access and never cached, so each dialog sees
            // whichever window Splash exposes at the moment it is shown.
            IWin32Window? owner = Splash.Win32Window;

            // Only a Control can report InvokeRequired. Any other IWin32Window, such as a plain
            // handle wrapper, passes through unchanged even if it belongs to another thread.
            if (owner is Control { InvokeRequired: true })
            {
                // Owner must be created on this thread.
                owner = null;
            }

            // Null is a valid result here. Every overload that omits an owner forwards this value
            // as is, so those dialogs are shown without an owner whenever the splash window lives
            // on another thread or is absent.
            return owner;
        }
    }

    // -------------------------------------------------------------------------
    // Convenience shortcuts  (Error / Warning / Information)
    // -------------------------------------------------------------------------

    /// <summary>Shows a message with the Error icon. Owner comes from <see cref="Splash.Win32Window" />.</summary>
    public static DialogResult ShowError(
        string message,
        MessageBoxButtons buttons = MessageBoxButtons.OK,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(message, buttons, MessageBoxIcon.Error, callerInfoSeparator: callerInfoSeparator, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>Shows an Error message with a checkbox. Owner comes from <see cref="Splash.Win32Window" />.</summary>
    public static DialogResult ShowError(
        string message,
        MessageBoxButtons buttons,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(message, buttons, MessageBoxIcon.Error, ref isChecked, checkBoxText, callerInfoSeparator: callerInfoSeparator, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>Shows a message with the Warning icon. Owner comes from <see cref="Splash.Win32Window" />.</summary>
    public static DialogResult ShowWarning(
        string message,
        MessageBoxButtons buttons = MessageBoxButtons.OK,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(message, buttons, MessageBoxIcon.Warning, callerInfoSeparator: callerInfoSeparator, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>Shows a Warning message with an explicit owner window.</summary>
    public static DialogResult ShowWarning(
        IWin32Window? owner,
        string message,
        MessageBoxButtons buttons = MessageBoxButtons.OK,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(owner, message, buttons, MessageBoxIcon.Warning, callerInfoSeparator: callerInfoSeparator, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>Shows a Warning message with a checkbox. Owner comes from <see cref="Splash.Win32Window" />.</summary>
    public static DialogResult ShowWarning(
        string message,
        MessageBoxButtons buttons,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(message, buttons, MessageBoxIcon.Warning, ref isChecked, checkBoxText, callerInfoSeparator: callerInfoSeparator, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>Shows a message with the Information icon. Owner comes from <see cref="Splash.Win32Window" />.</summary>
    public static DialogResult ShowInformation(
        string message,
        MessageBoxButtons buttons = MessageBoxButtons.OK,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(message, buttons, MessageBoxIcon.Information, callerInfoSeparator: callerInfoSeparator, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>Shows an Information message with a checkbox. Owner comes from <see cref="Splash.Win32Window" />.</summary>
    public static DialogResult ShowInformation(
        string message,
        MessageBoxButtons buttons,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(message, buttons, MessageBoxIcon.Information, ref isChecked, checkBoxText, callerInfoSeparator: callerInfoSeparator, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    // -------------------------------------------------------------------------
    // Primary overloads
    // -------------------------------------------------------------------------

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />, captioned with the
    /// entry assembly's product name.
    /// </summary>
    /// <param name="message">Display text.</param>
    /// <param name="buttons">Which buttons to display.</param>
    /// <param name="icon">Standard icon shown in the corner.</param>
    /// <param name="buttonText">Optional replacement labels for the buttons.</param>
    /// <param name="messageHasLinks">When <c>true</c>, the message is shown with links.</param>
    /// <param name="inProductContentId">Identifies the help content linked from the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>A <see cref="DialogResult" /> value.</returns>
    public static DialogResult Show(
        string message,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        string[]? buttonText = null,
        bool messageHasLinks = false,
        InProductContentId? inProductContentId = null,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "")
    {
        // The caption comes from the entry assembly on every call. Overloads that take an explicit
        // caption skip this lookup.
        string productName = AssemblyEx.GetEntryAssemblyProductName();

        // The callerInfoSeparator is not passed on in this call, so the target overload sees its
        // default value. The caller member and file are forwarded explicitly so that the recorded
        // source names the original caller and not this method.
        return Show(
            Owner,
            message,
            productName,
            buttons,
            icon,
            buttonText,
            messageHasLinks,
            inProductContentId,
            callerMemberName: callerMemberName,
            callerFilePath: callerFilePath);
    }

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" /> with the given caption.
    /// </summary>
    /// <param name="message">Display text.</param>
    /// <param name="caption">Message box caption.</param>
    /// <param name="buttons">Which buttons to display.</param>
    /// <param name="icon">Standard icon shown in the corner.</param>
    /// <param name="buttonText">Optional replacement labels for the buttons.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>A <see cref="DialogResult" /> value.</returns>
    public static DialogResult Show(
        string message,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        string[]? buttonText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "")
    {
        // Only the member and file are forwarded. The separator argument stops here, as it does in
        // every forwarding overload.
        return Show(
            Owner,
            message,
            caption,
            buttons,
            icon,
            buttonText,
            callerMemberName: callerMemberName,
            callerFilePath: callerFilePath);
    }

    /// <summary>
    /// Shows a message box with the given owner, captioned with the
    /// entry assembly's product name.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="message">Display text.</param>
    /// <param name="buttons">Which buttons to display.</param>
    /// <param name="icon">Standard icon shown in the corner.</param>
    /// <param name="buttonText">Optional replacement labels for the buttons.</param>
    /// <param name="messageHasLinks">When <c>true</c>, the message is shown with links.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>A <see cref="DialogResult" /> value.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string message,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        string[]? buttonText = null,
        bool messageHasLinks = false,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "")
    {
        // The caption is computed here because this owner overload has no caption parameter.
        string productName = AssemblyEx.GetEntryAssemblyProductName();

        // This is the only primary overload that forwards callerInfoSeparator by name. The other
        // forwarding calls let the target fall back to its default.
        return Show(
            owner,
            message,
            productName,
            buttons,
            icon,
            buttonText,
            messageHasLinks,
            callerInfoSeparator: callerInfoSeparator,
            callerMemberName: callerMemberName,
            callerFilePath: callerFilePath);
    }

    // -------------------------------------------------------------------------
    //  Checkbox overloads
    // -------------------------------------------------------------------------

    /// <summary>
    /// Shows a message box with a checkbox, owned by <see cref="Owner" /> and
    /// captioned with the entry assembly's product name.
    /// </summary>
    /// <param name="message">Display text.</param>
    /// <param name="buttons">Which buttons to display.</param>
    /// <param name="icon">Standard icon shown in the corner.</param>
    /// <param name="isChecked">Two-way bound value of the checkbox.</param>
    /// <param name="checkBoxText">Label for the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>A <see cref="DialogResult" /> value.</returns>
    public static DialogResult Show(
        string message,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "")
    {
        // Owner is read inside the call below, after the caption is resolved, so a null owner
        // still gets the product-name caption.
        string productName = AssemblyEx.GetEntryAssemblyProductName();

        // The ref argument passes the caller's variable straight through, so the value the service
        // writes after the dialog closes lands in the original variable.
        return Show(
            Owner,
            message,
            productName,
            buttons,
            icon,
            ref isChecked,
            checkBoxText,
            callerMemberName: callerMemberName,
            callerFilePath: callerFilePath);
    }

    /// <summary>
    /// Shows a message box with a checkbox and the given owner,
    /// captioned with the entry assembly's product name.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="message">Display text.</param>
    /// <param name="buttons">Which buttons to display.</param>
    /// <param name="icon">Standard icon shown in the corner.</param>
    /// <param name="isChecked">Two-way bound value of the checkbox.</param>
    /// <param name="checkBoxText">Label for the checkbox.</param>
    /// <param name="messageHasLinks">When <c>true</c>, the message is shown with links.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>A <see cref="DialogResult" /> value.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string message,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        ref bool isChecked,
        string checkBoxText,
        bool messageHasLinks = false,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "")
    {
        // Same caption rule as the owner-less checkbox overload. Only the owner source differs,
        // along with the messageHasLinks flag that is passed on here.
        string productName = AssemblyEx.GetEntryAssemblyProductName();

        // messageHasLinks is placed by position right after checkBoxText, so it must stay in that
        // slot to bind to the matching parameter of the target overload.
        return Show(
            owner,
            message,
            productName,
            buttons,
            icon,
            ref isChecked,
            checkBoxText,
            messageHasLinks,
            callerInfoSeparator: callerInfoSeparator,
            callerMemberName: callerMemberName,
            callerFilePath: callerFilePath);
    }

    // -------------------------------------------------------------------------
    // Service implementations
    // -------------------------------------------------------------------------

    /// <summary>
    /// Shows a dialog box with the given owner and only the supplied <paramref name="text" /> field.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text);

    /// <summary>
    /// Shows a dialog box with the given owner
    /// and the <paramref name="text" /> and <paramref name="caption" /> fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Caption to display in the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption);

    /// <summary>
    /// Shows a dialog box with the given owner
    /// and the <paramref name="text" />, <paramref name="caption" />,
    /// and <paramref name="buttons" /> fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Caption to display in the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption, buttons);

    /// <summary>
    /// Shows a dialog box with the <paramref name="text" />, <paramref name="caption" />,
    /// <paramref name="buttons" />, and <paramref name="icon" /> fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Caption to display in the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(owner, text, caption, buttons, icon, buttonText: null, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box with full control over buttons, icon, links,
    /// help content, size and icon image.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Display text.</param>
    /// <param name="caption">Message box caption.</param>
    /// <param name="buttons">Which buttons to display.</param>
    /// <param name="icon">Standard icon shown in the corner.</param>
    /// <param name="buttonText">Optional replacement labels for the buttons.</param>
    /// <param name="messageHasLinks">When <c>true</c>, the text is shown with links.</param>
    /// <param name="inProductContentId">Identifies the help content linked from the dialog.</param>
    /// <param name="maximumSize">(Optional) sets a maximum size to the panel containing the message text.</param>
    /// <param name="customIcon">Optional custom <see cref="Image" /> for the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        string[]? buttonText,
        bool messageHasLinks = false,
        InProductContentId? inProductContentId = null,
        Size maximumSize = default,
        Image? customIcon = null,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(
            ToSource(callerMemberName, callerFilePath),
            owner,
            text,
            caption,
            buttons,
            icon,
            buttonText,
            messageHasLinks,
            inProductContentId,
            maximumSize,
            customIcon);

    /// <summary>
    /// Shows a dialog box with the <paramref name="text" />, <paramref name="caption" />,
    /// <paramref name="buttons" />, and <paramref name="icon" />,
    /// and <paramref name="defaultButton" /> fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Caption to display in the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values.</param>
    /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton" /> values.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption, buttons, icon, defaultButton);

    /// <summary>
    /// Shows a dialog box with the <paramref name="text" />, <paramref name="caption" />,
    /// <paramref name="buttons" />, and <paramref name="icon" />,
    /// and <paramref name="defaultButton" /> fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Caption to display in the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values.</param>
    /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton" /> values.</param>
    /// <param name="buttonText">Optional replacement labels for the buttons.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton,
        string[] buttonText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption, buttons, icon, defaultButton, buttonText);

    // -------------------------------------------------------------------------
    // Overloads owned by 'Owner'
    // -------------------------------------------------------------------------

    /// <summary>
    /// Shows a dialog box owned by <see cref="Owner" />
    /// with only the supplied <paramref name="text" /> field.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />,
    /// using the supplied <paramref name="text" /> and <paramref name="caption" /> fields.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text, string caption,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />,
    /// with the specified text, caption and buttons.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values that specifies which buttons to display in the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        MessageBoxButtons buttons,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, buttons, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />,
    /// with the specified text, caption, buttons, and icon.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values that specifies which buttons to display in the dialog.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values that specifies which icon to display in the dialog.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, buttons, icon, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />, specifying
    /// whether the text has links, and displaying the specified text,
    /// caption, buttons, and icon.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values that specifies which buttons to display in the dialog.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values that specifies which icon to display in the dialog.</param>
    /// <param name="hasLinks">Whether the display text has links.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        bool hasLinks,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, buttons, icon, buttonText: null, messageHasLinks: hasLinks, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />, with the specified
    /// text, caption, buttons, icon, and default button.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values that specifies which buttons to display in the dialog.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values that specifies which icon to display in the dialog.</param>
    /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton" /> values that specifies the default button for the message box.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        MessageBoxButtons buttons, MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, buttons, icon, defaultButton, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    // -------------------------------------------------------------------------
    // Checkbox service implementations
    // -------------------------------------------------------------------------

    /// <summary>
    /// Shows a dialog box with the given owner, the <paramref name="text" /> field and a checkbox.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, ref isChecked, checkBoxText);

    /// <summary>
    /// Shows a dialog box with the given owner, the <paramref name="text" />,
    /// <paramref name="caption" /> and checkbox fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption, ref isChecked, checkBoxText);

    /// <summary>
    /// Shows a dialog box with the given owner, the <paramref name="text" />,
    /// <paramref name="caption" />, <paramref name="buttons" /> and checkbox fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption, buttons, ref isChecked, checkBoxText);

    /// <summary>
    /// Shows a dialog box with the given owner, the <paramref name="text" />,
    /// <paramref name="caption" />, <paramref name="buttons" />, <paramref name="icon" />
    /// and checkbox fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="messageHasLinks">Whether the display text has links.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        ref bool isChecked,
        string checkBoxText,
        bool messageHasLinks = false,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption, buttons, icon, ref isChecked, checkBoxText, messageHasLinks);

    /// <summary>
    /// Shows a dialog box with the given owner, the <paramref name="text" />,
    /// <paramref name="caption" />, <paramref name="buttons" />, <paramref name="icon" />,
    /// <paramref name="defaultButton" /> and checkbox fields.
    /// </summary>
    /// <param name="owner">The window that owns this dialog's modality.</param>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values.</param>
    /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton" /> values.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        IWin32Window? owner,
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Service.Show(ToSource(callerMemberName, callerFilePath), owner, text, caption, buttons, icon, defaultButton, ref isChecked, checkBoxText);

    // -------------------------------------------------------------------------
    //  Checkbox overloads owned by 'Owner'
    // -------------------------------------------------------------------------

    /// <summary>
    /// Shows a dialog box owned by <see cref="Owner" />,
    /// with the <paramref name="text" /> field and checkbox fields.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, ref isChecked, checkBoxText, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a dialog box owned by <see cref="Owner" />,
    /// with the <paramref name="text" />, <paramref name="caption" />, and checkbox fields.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, ref isChecked, checkBoxText, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />,
    /// with the specified text, caption, buttons, and checkbox.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values that specifies which buttons to display in the dialog.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        MessageBoxButtons buttons,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, buttons, ref isChecked, checkBoxText, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />,
    /// with the specified text, caption, buttons, icon, and checkbox.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values that specifies which buttons to display in the dialog.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values that specifies which icon to display in the dialog.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, buttons, icon, ref isChecked, checkBoxText, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    /// <summary>
    /// Shows a message box owned by <see cref="Owner" />, with the specified
    /// text, caption, buttons, icon, default button, and checkbox.
    /// </summary>
    /// <param name="text">Text to display in the dialog.</param>
    /// <param name="caption">Text to display in the title bar of the dialog.</param>
    /// <param name="buttons">One of the <see cref="MessageBoxButtons" /> values that specifies which buttons to display in the dialog.</param>
    /// <param name="icon">One of the <see cref="MessageBoxIcon" /> values that specifies which icon to display in the dialog.</param>
    /// <param name="defaultButton">One of the <see cref="MessageBoxDefaultButton" /> values that specifies the default button for the message box.</param>
    /// <param name="isChecked">Whether the checkbox is checked.</param>
    /// <param name="checkBoxText">Text to display in the checkbox.</param>
    /// <param name="callerInfoSeparator"></param>
    /// <param name="callerMemberName">Compiler service</param>
    /// <param name="callerFilePath">Compiler service</param>
    /// <returns>One of the <see cref="DialogResult" /> values.</returns>
    public static DialogResult Show(
        string text,
        string caption,
        MessageBoxButtons buttons,
        MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton,
        ref bool isChecked,
        string checkBoxText,
        CallerInfoSeparator callerInfoSeparator = default,
        [CallerMemberName] string callerMemberName = "",
        [CallerFilePath] string callerFilePath = "") =>
        Show(Owner, text, caption, buttons, icon, defaultButton, ref isChecked, checkBoxText, callerMemberName: callerMemberName, callerFilePath: callerFilePath);

    // ── Private helpers ───────────────────────────────────────────────────────
    static string ToSource(
        string callerMemberName,
        string callerFilePath)
    {
        // e.g. "MessageBoxEx.cs" → "MessageBoxEx"
        string fileName  = Path.GetFileName(callerFilePath);
        // Cuts at the first dot, not the last, so a file named "Foo.Designer.cs" yields "Foo" and
        // "Foo.Bar.cs" yields "Foo", never "Foo.Bar". The result is only a type-like prefix taken
        // from the file name; it matches the declaring type only when the file is named after it.
        int    dotIndex  = fileName.IndexOf('.');
        // When the file name has no dot at all, the whole name is kept as the prefix, so "README"
        // plus member "Run" gives "README.Run".
        string typeName  = dotIndex < 0 ? fileName : fileName.Substring(0, dotIndex);

        // An empty prefix occurs when the caller path is empty, as with the compiler default of ""
        // when no caller information is supplied, or when the name starts with a dot. The source
        // is then the bare member name rather than a string beginning with a dot. For example
        // "C:\src\Editor.cs" with member "Save" gives "Editor.Save", while "" with "Save" gives
        // "Save".
        return typeName.Length > 0
            ? $"{typeName}.{callerMemberName}"
            : callerMemberName;
    }
}
