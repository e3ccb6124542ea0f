/*
 * Ribbon cut command built on CutCommand. It adds update triggers, uses the X key and stays
 * visible after the base update.
 */
using Zaldaren.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonCutCommand : CutCommand
    {
        protected RibbonCutCommand()
        {
            // Adds to the base events; unlike the copy command, this list has no
            // CurrentSceneChanged.
            Events |= ProjectEvent.ViewChanged | ProjectEvent.ClipboardChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.ModeChanged;
            Enabled = false;
            QuickAccessKey = "X";
        }

        public override string Text
        {
            get { return Design.Properties.Resources.RibbonCutCommandText; }
        }

        protected override void OnExecute(params object[] values)
        {
            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Set after the base update so that the base update cannot hide the button.
            Visible = true;
        }
    }
}
