namespace Zaldaren.Text;

/// <summary>
///     Represents the change of some text contained within a <see cref="string" />.
/// </summary>
/// <param name="OldStart">The position within the original string where the modified text starts.</param>
/// <param name="OldLength">The length of the text that was changed in characters.</param>
/// <param name="NewText">The text that replaced the portion of the text that was changed.</param>
public sealed record TextChange(int OldStart, int OldLength, string NewText);
