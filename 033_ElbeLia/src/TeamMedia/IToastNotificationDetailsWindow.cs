/*
 * Internal window contract to show or close a window and check whether it is disposed.
 */
namespace ElbeLia.TeamMedia
{
    internal interface IToastNotificationDetailsWindow
    {
        bool IsDisposed { get; }

        void Show();

        void Close();
    }
}
