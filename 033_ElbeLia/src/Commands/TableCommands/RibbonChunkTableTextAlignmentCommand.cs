/*
 * Reuses the paragraph ribbon group for table text alignment, changing only its label.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands.TableCommands;
public sealed class RibbonChunkTableTextAlignmentCommand : RibbonChunkParagraphCommand{
    public override string Text=>ElbeLia.Properties.Resources.TableTextAlignmentText;
}
