/*
 * Delegate type that passes one integer value to update progress with.
 */
namespace Zaldaren.Audio.Design.Dialogs
{
    public delegate void UpdateProgressDelegate(int value);
}
