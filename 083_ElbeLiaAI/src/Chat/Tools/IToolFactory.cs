/*
 * Declares the contract for listing tool defaults and creating tools by name.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools
{
    internal interface IToolFactory
    {
        IReadOnlyList<ToolDefaults> ToolDefaults { get; }

        ITool? CreateTool(string name);
    }
}
