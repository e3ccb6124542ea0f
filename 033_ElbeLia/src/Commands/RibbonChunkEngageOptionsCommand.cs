/*
 * Engage options ribbon entry that uses the same resource string for its text and its tooltip
 * title. It is reached with quick access key J and adds no update or execute logic.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
    public class RibbonChunkEngageOptionsCommand : RibbonChunkCommand
    {
        internal RibbonChunkEngageOptionsCommand()
        {
            QuickAccessKey = "J";
        }

        public override string Text => Resources.EngageOptions;
        public override string ToolTipTitle => Resources.EngageOptions;
    }
}
