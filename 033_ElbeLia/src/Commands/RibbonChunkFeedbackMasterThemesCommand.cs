/*
 * Theme preview ribbon command that is visible only while the feedback master is being viewed. The
 * internal static ViewingFeedbackMaster check combines the current view type with a query on the
 * stage. OnUpdate copies that check into Visible on each slide change.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using ElbeLia.Controls;
using Zaldaren.Drawing;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design;
using ElbeLia.Design.UI.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;
using Size = System.Drawing.Size;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkFeedbackMasterThemesCommand : RibbonChunkCommand
    {
        public override string Text => Resources.ThemePreview;

        internal static bool ViewingFeedbackMaster
        {
            get
            {
                // Because && short-circuits, Stage is cast to exStage only in Slide view; in any
                // other view the result is false without touching the stage.
                return BaseCommand.View == Zaldaren.Design.UI.ViewType.Slide &&
                    ((exStage)BaseCommand.Stage).IsViewingFeedbackMaster();
            }
        }

        internal RibbonChunkFeedbackMasterThemesCommand()
        {
            Events = ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnUpdate()
        {
            // base.OnUpdate is not called here, so only Visible is refreshed and Enabled keeps its
            // earlier value.
            Visible = ViewingFeedbackMaster;
        }
    }
}
