/*
 * Describes a line action as a command with a tooltip and a resource key. Also holds string
 * constants that can fill that resource key.
 */
using System.Windows.Input;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ILineAction
    {
        ICommand Command { get; }

        string ToolTip { get; }

        string ResourceKey { get; }
    }

    internal static class ResourceKeys
    {
        public const string Trash = "Trash";
        public const string BrowserOptions = "BrowserOptions";
        public const string VerifyLink = "VerifyLink";
    }
}
