namespace Zaldaren.Windows.Forms;

/// <summary>
/// Stands between a method's own optional parameters and the compiler-filled caller parameters
/// ([CallerMemberName], [CallerFilePath]), so that a positional argument can never land in a
/// caller parameter by mistake. It carries no value; callers leave it at its default.
/// </summary>
public readonly struct CallerInfoSeparator
{
}
