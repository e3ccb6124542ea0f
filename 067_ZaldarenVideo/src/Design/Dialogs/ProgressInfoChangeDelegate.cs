/*
 * Declares a callback that receives a progress information text value.
 */
namespace Zaldaren.Video.Design.Dialogs
{
    public delegate void ProgressInfoChangeDelegate(string value);
}
