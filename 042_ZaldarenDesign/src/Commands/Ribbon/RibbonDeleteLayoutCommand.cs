/*
 * Master-view button that deletes the selected layout through the slide strip. It is enabled only
 * for a layout that no slide uses and that the strip agrees to delete.
 */
using Zaldaren.Resources;
using Zaldaren.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonDeleteLayoutCommand : BaseCommand
    {
        private RibbonDeleteLayoutCommand()
        {
            Enabled = true;
            Visible = true;
            Image = StockResources.GetSharedImage(StockImages.Delete_48x48);
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "D";
        }

        public override string Text
        {
            get { return Properties.Resources.DeleteCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return
                Resources.Properties.Resources.DeleteSlideToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
            // The cast yields null for a non-layout slide, and then nothing is deleted. The layout
            // only serves as this check, because the strip deletes its own selection.
            var layout = ProjectProvider.CurrentSlide as IBaseLayout;
            
            if (layout != null)
                SlideView.Strip.DeleteSlide();
        }

        protected override void OnUpdate()
        {
            // && stops before the cast when the slide is not a layout. A layout with UseCount 2,
            // for example, keeps the button disabled.
            var isAvailable = View == Views.Master && ProjectProvider.CurrentSlide is IBaseLayout && (ProjectProvider.CurrentSlide as IBaseLayout).UseCount == 0;

            // The strip is asked only after the cheaper checks pass.
            if (isAvailable)
                isAvailable = SlideView.Strip.CanDeleteSelection();

            Enabled = isAvailable;
            Visible = true;
        }
    }
}
