/*
 * Cut command that uses the shared cut text, always stays visible, and otherwise keeps the base
 * cut behavior and enable rule.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class RibbonSBCutCommand : RibbonCutCommand
    {
        private RibbonSBCutCommand()
        {
            Events |= Zaldaren.Design.Commands.ProjectEvent.None;
            Enabled = false;
            QuickAccessKey = "X";
        }

        public override string Text => ElbeLia.Properties.Resources.Cut;

        /// <summary>
        /// Runs the base execution without passing the values on.
        /// </summary>
        protected override void OnExecute(params object[] values) => base.OnExecute();

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Visible = true;
        }
    }
}
