using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using ElbeLia.Commands;
using ElbeLia.Commands.Ai;
using Zaldaren.Windows.Forms;

namespace ElbeLia;

/// <summary>
/// Each property looks the command up on every access rather than caching it.
/// </summary>
internal sealed class KnownCommands : IKnownCommands
{
    public ICommand InsertAiImage => Command.GetCommand<InsertAiImageCommand>();

    public ICommand InsertAiSfx => Command.GetCommand<InsertAiSfxCommand>();

    public ICommand InsertAiTts => Command.GetCommand<InsertAiTtsCommand>();

    public ICommand SidePanelAiChat => Command.GetCommand<SidePanelAiChatCommand>();

    public ICommand ShowAiWriter => Command.GetCommand<RibbonShowAiWriterCommand>();

    public ICommand InsertAiWriter => Command.GetCommand<RibbonInsertFromAiWriterCommand>();

    public ICommand TranslateCourse => Command.GetCommand<RibbonTranslateCourseCommand>();
}
