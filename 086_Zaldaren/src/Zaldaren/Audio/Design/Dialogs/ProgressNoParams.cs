/*
 * Parameterless progress delegate type that returns nothing.
 */
namespace Zaldaren.Audio.Design.Dialogs
{
    public delegate void ProgressNoParams();
}
