using System.Windows.Forms;
namespace Zaldaren.Windows.Forms;

/// <summary>
///     Represents a message box used for logging <see cref="MessageBox.Show(string)"/> calls.
/// </summary>
public sealed class MessageBoxRecord
{
    /// <summary>
    ///     Gets the text displayed in the message box. The default value is an empty string (""). To use Unicode
    ///     characters in your call to <see cref="MessageBox.Show(string)"/>, use the character's escape sequence \unnnn (nnnn represents
    ///     the numeric value of the character in hexadecimal). For example, the \u0020 sequence represents a blank space.
    /// </summary>
    public string? Text { get; init; }

    /// <summary>
    ///     Gets the caption displayed in the message box. The default value is an empty string ("").
    /// </summary>
    public string? Caption { get; init; }

    /// <summary>
    ///     Gets a <see cref="MessageBoxButtons" /> for the message box. The default value is
    ///     <see cref="MessageBoxButtons.OK" />.
    /// </summary>
    public MessageBoxButtons Buttons { get; init; }

    /// <summary>
    ///     Gets the icon displayed in the message box.
    /// </summary>
    public MessageBoxIcon Icon { get; init; }

    /// <summary>
    ///     Gets the default button on the message box.
    /// </summary>
    public MessageBoxDefaultButton DefaultButton { get; init; }

    /// <summary>
    ///     Gets the text to be shown on each button in the dialog.
    ///     <remarks>
    ///         <para>
    ///             Must be in the defined order of the Buttons enum.
    ///             <para>
    ///                 e.g. <see cref="MessageBoxButtons.YesNoCancel" /> would be index 0 = Yes, index 1 = No, index 2 =
    ///                 Cancel.
    ///             </para>
    ///         </para>
    ///     </remarks>
    /// </summary>
    public string []? ButtonText { get; init; }

    /// <summary>
    ///     Gets a value indicating whether the message text contains links.
    /// </summary>
    /// <value>
    ///     <see langword="true" /> if the message text contains links; otherwise, <see langword="false" />.
    /// </value>
    public bool MessageHasLinks { get; init; }

    /// <summary>
    ///     Gets the <see cref="Zaldaren.InProductContentId" /> to use for when a user clicks the help link.
    /// </summary>
    public InProductContentId? InProductContentId { get; init; }

    /// <summary>
    ///     Gets the checkbox text.
    /// </summary>
    public string? CheckBoxText { get; init; }

    /// <summary>
    ///     Gets a value indicating whether this MessageBoxRecord has check box.
    /// </summary>
    /// <value>
    ///     <see langword="true" /> if this MessageBoxRecord has check box; otherwise, <see langword="false" />.
    /// </value>
    public bool HasCheckBox { get; init; }

    /// <summary>
    ///     Gets a value indicating the value of the InputChecked property, either <see langword="true" /> or
    ///     <see langword="false" />.
    /// </summary>
    /// <value>
    ///     <see langword="true" /> if the value of the InputChecked property, either <see langword="true" />; otherwise,
    ///     <see langword="false" />.
    /// </value>
    public bool InputCheckedValue { get; init; }

    /// <summary>
    ///     Gets the return value of the MessageBox.Show routine. It can be one of the DialogResult values.
    /// </summary>
    public DialogResult ReturnedResult { get; init; }
}
