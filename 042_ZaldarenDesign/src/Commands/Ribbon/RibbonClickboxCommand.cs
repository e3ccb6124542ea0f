/*
 * Ribbon version of the new click box command: it sets the 48x48 click image and the CB key and
 * keeps the base execution.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonClickboxCommand : NewClickBoxCommand
    {
        internal RibbonClickboxCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Click_48x48);
            QuickAccessKey = "CB";
        }

        public override string Text
        {
            get { return Properties.Resources.ClickNewLineBox; }
        }

        protected override void OnExecute(params object[] values)
        {
            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Set after the base update, so the button stays shown whatever visibility the base
            // update computed.
            Visible = true;
        }
    }
}
