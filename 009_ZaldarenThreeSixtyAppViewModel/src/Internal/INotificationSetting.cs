/*
 * Holds one read-write flag for whether notifications are enabled.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface INotificationSetting
    {
        bool IsNotificationEnabled
        {
            get;
            set;
        }
    }
}
