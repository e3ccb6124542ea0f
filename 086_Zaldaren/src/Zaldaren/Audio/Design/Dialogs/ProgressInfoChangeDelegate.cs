/*
 * Delegate type that passes new progress info text as a string.
 */
namespace Zaldaren.Audio.Design.Dialogs
{
    public delegate void ProgressInfoChangeDelegate(string value);
}
