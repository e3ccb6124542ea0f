/*
 * Creates an activity scope around loading the publish dialog.
 */
namespace Zaldaren.Diagnostics
{
    public interface IPublishDialogActivities
    {
        IActivity Load();
    }
}
