using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    /// <summary>
    /// The Mouse tab's chunk: the cursor, its clicks and its path.
    /// </summary>
    public sealed class RibbonChunkMouseCommand : RibbonChunkCommand
    {
        private RibbonChunkMouseCommand()
        {
        }

        public override string Text => Resources.Mouse;
    }
}
