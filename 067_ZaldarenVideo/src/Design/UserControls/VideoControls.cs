/*
 * Selects no, built-in or external video controls; None is the zero default.
 */
namespace Zaldaren.Video.Design.UserControls
{
    public enum VideoControls
    {
        None,
        BuiltIn,
        External
    }
}
