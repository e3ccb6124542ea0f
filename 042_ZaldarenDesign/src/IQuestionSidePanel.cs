/*
 * Question side panel: holds a command, refreshes thumbnails and controls, and takes view changes
 * as an int.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
    public interface IQuestionSidePanel : ISidePanelBase
    {
        ICommand Command { get; set; }
        void UpdateThumbnailHighlight(IShape shape);
        void UpdateThumbnail(ISlide slide);
        void UpdateControls();
        void NotifyViewUpdated(int view);
        bool ShowThumbnail { get; set; }
    }
}
