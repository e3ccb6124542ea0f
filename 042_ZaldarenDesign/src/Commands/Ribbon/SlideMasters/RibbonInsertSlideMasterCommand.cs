/*
 * A ribbon command, bound to Ctrl+M, that adds a copy of the current slide's master to its master
 * collection and makes it the default layout. The copy comes from the "Clean" theme's master for
 * the same role when one exists, otherwise from the current master itself.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon.SlideMasters
{
    public class RibbonInsertSlideMasterCommand : BaseCommand
    {
        internal RibbonInsertSlideMasterCommand()
        {
            base.Shortcut = Shortcut.CtrlM;
            Enabled = true;
            Visible = true;
            Image = StockResources.GetSharedImage(StockImages.InsertSlideNewLineMasterLarge);
            QuickAccessKey = "N";

            // Adds ViewChanged to the command's events, since OnUpdate depends on the current
            // view.
            Events |= ProjectEvent.ViewChanged;
        }

        public override string Text => Zaldaren.Design.Properties.Resources.InsertSlideNewLineMaster;

        public override string ToolTipTitle => Resources.Properties.Resources.InsertSlideMasterToolTip;

        protected override void OnExecute(params object[] values)
        {
            if (Project == null || ProjectProvider.CurrentSlide == null)
                return;

            var slide = ProjectProvider.CurrentSlide;
            var duplicateMaster = slide.MasterSlide;

            var theme = ThemesProvider.Current.GetThemeByName("Clean");

            if (theme != null)
            {
                var master = theme.GetMasterForRole(duplicateMaster.Role);

                if (master != null)
                    duplicateMaster = master;
            }

            var newMaster = duplicateMaster.Duplicate(slide.MasterSlide.MasterSlides, true, true);

            // Fresh Guids for the master and each of its layouts keep the copy from sharing
            // identity with its source.
            newMaster.Guid = Guid.NewGuid();

            foreach (var layout in newMaster.Layouts)
                layout.Guid = Guid.NewGuid();

            SlideView.Strip.DefaultLayout = newMaster;
        }

        protected override void OnUpdate()
        {
            base.Enabled = View == Views.Master;
            // Visible only for Content masters, while the Feedback variant covers Feedback
            // masters.
            base.Visible = ProjectProvider.CurrentSlide?.MasterSlide.Role == "Content";
        }
    }
}
