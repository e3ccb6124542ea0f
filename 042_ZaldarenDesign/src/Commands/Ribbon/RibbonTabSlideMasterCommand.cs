/*
 * Slide master ribbon tab, shown only in the master slide view. Its label depends on the current
 * slide's master.
 */
using Zaldaren.Model;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabSlideMasterCommand : RibbonTabBaseCommand
{
    internal RibbonTabSlideMasterCommand()
    {
        QuickAccessKey = "M";
    }

    public override string Text
    {
        get
        {
            IMasterSlide? masterSlide = ProjectProvider.CurrentSlide?.MasterSlide;
            // Only a master whose Role is exactly "Feedback" gets the feedback master label; a
            // null slide or master gets the slide master label.
            if ((masterSlide is not null) && (masterSlide.Role == "Feedback"))
            {
                return Zaldaren.Design.Properties.Resources.FeedbackMaster;
            }

            return Zaldaren.Design.Properties.Resources.SlideMaster;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && (View == ZaldarenView.MasterSlideView);

        // Refresh runs on every update, since Text depends on the current slide rather than on a
        // stored value.
        Refresh();
    }
}
