/*
 * Restores state captured earlier, for example by IPublishTargets.CreateRestorePoint.
 */
namespace Zaldaren.Windows.Forms.Publishing 
{
    public interface IPublishRestorePoint 
    {
        void Restore();
    }
}
