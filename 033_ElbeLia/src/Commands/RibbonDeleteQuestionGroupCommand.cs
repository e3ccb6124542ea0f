/*
 * Delete-and-group ribbon command with a delete image and tooltip. It refreshes on scene, slide
 * and history changes. Its update sets it enabled and visible, and its execute does nothing in
 * this class.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonDeleteQuestionGroupCommand : BaseCommand
    {
        internal RibbonDeleteQuestionGroupCommand()
        {
            Events = ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged;

            Image = StockResources.GetSharedImage(StockImages.Delete32);
        }

        public override string Text => Resources.DeleteAndGroup;
        public override string ToolTipTitle => Resources.DeleteGroupToolTip;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // No project or selection checks are made here, so each update sets both flags to
            // true.
            Enabled = true;
            Visible = true;
        }
    }
}
