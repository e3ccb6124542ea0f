/*
 * Ribbon group heading for table style options, labelled from the app's resources; the internal
 * constructor limits creation to this assembly, and nothing else is overridden.
 */
namespace ElbeLia.Commands.TableCommands
{
    using Zaldaren.Design.Commands.Ribbon;
    using Properties;
    using ElbeLia;
    using MessagePack;

    /// <summary>
    /// Class RibbonChunkTableStyleOptions.
    /// Implements the <see cref="RibbonChunkCommand" />
    /// </summary>
    /// <seealso cref="RibbonChunkCommand" />
    public sealed class RibbonChunkTableStyleOptions : RibbonChunkCommand
    {
        internal RibbonChunkTableStyleOptions()
        {
        }
        public override string Text => Resources.RibbonChunkTableStyleOptions;
    }
}
