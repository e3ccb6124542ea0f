/*
 * Ribbon chunk command labelled Zoom whose execution only calls the base RibbonChunkCommand
 * behaviour.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonChunkZoomCommand : RibbonChunkCommand
    {
        internal RibbonChunkZoomCommand()
        {
        }

        public override string Text => Properties.Resources.Zoom;

        protected override void OnExecute(params object[] values)
        {
            base.OnExecute();
        }
    }
}
