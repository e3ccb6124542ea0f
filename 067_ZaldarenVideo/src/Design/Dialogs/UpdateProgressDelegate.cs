/*
 * Declares a callback that receives an integer progress value.
 */
namespace Zaldaren.Video.Design.Dialogs
{
    public delegate void UpdateProgressDelegate(int value);
}
