/*
 * Interaction ribbon command that adds slide changes to its inherited events. It is visible only
 * in the Feedback view, after the base update has run.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkInteractionCommand : RibbonChunkCommand
    {
        private RibbonChunkInteractionCommand()
        {
            // Using |= keeps the events set by the base constructor instead of replacing them.
            Events |= ProjectEvent.CurrentSlideChanged;
        }
        public override string Text => Resources.Interaction;

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Visible = View == Zaldaren.Design.UI.ViewType.Feedback;
        }
    }
}
