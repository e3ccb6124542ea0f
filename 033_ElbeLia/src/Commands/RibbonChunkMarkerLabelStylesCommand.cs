using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Enums;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Label styles gallery; it is hidden while a shape state is current.
    /// </summary>
    public sealed class RibbonChunkMarkerLabelStylesCommand : RibbonChunkShapeStylesCommandBase
    {
        internal RibbonChunkMarkerLabelStylesCommand()
        {
            Events |= ProjectEvent.HistoryChanged;
        }

        public override string Text => Properties.Resources.LabelStyles;

        protected override void OnUpdate()
        {
            // The base update is not called; only visibility is set here.
            Visible = ProjectProvider.CurrentShapeState == null;
        }
    }
}
