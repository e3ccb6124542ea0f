/*
 * Delegate type that gives a progress maximum, a title and info text.
 */
namespace Zaldaren.Audio.Design.Dialogs
{
    public delegate void ShowProgressDelegate(int max, string title, string info);
}
