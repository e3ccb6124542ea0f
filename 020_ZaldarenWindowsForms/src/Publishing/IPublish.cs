/*
 * Publish surface exposing the selected tab, validity and result display.
 */
namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IPublish
    {
        ITargetTab SelectedTab { get; }
        bool IsValid { get; set; }
        void ShowPublishResult(PublishArgs args);
    }
}
