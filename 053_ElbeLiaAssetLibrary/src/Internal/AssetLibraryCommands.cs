/*
 * Exposes the asset library's routed UI commands as static properties. Each command is built
 * lazily on first access and cached in a concurrent dictionary keyed by a private id enum. The id
 * supplies both the command's name, taken from the enum member, and its display text, taken from
 * resources.
 */
namespace ElbeLia.AssetLibrary.Internal
{
    using System;
    using System.Collections.Concurrent;
    using System.Windows.Input;
    using ElbeLia.AssetLibrary.Properties;

    /// <summary>
    /// The commands used internally to the asset library.
    /// </summary>
    internal static class AssetLibraryCommands
    {
        /// <summary>
        /// Cache of built commands, so every read of a property returns the same command instance.
        /// </summary>
        private static readonly ConcurrentDictionary<CommandId, RoutedUICommand> Commands =
            new ConcurrentDictionary<CommandId, RoutedUICommand>();

        private enum CommandId : byte
        {
            AddCaption,

            EditCaption,

            DeleteCaption,

            ImportCaption,

            ExportCaption,

            ApplyToAllAltText
        }

        public static RoutedUICommand AddCaption
        {
            get => GetCommand(CommandId.AddCaption);
        }

        public static RoutedUICommand EditCaption
        {
            get => GetCommand(CommandId.EditCaption);
        }

        public static RoutedUICommand DeleteCaption
        {
            get => GetCommand(CommandId.DeleteCaption);
        }

        public static RoutedUICommand ImportCaption
        {
            get => GetCommand(CommandId.ImportCaption);
        }

        public static RoutedUICommand ExportCaption
        {
            get => GetCommand(CommandId.ExportCaption);
        }

        public static RoutedUICommand ApplyToAllAltText
        {
            get => GetCommand(CommandId.ApplyToAllAltText);
        }

        /// <summary>
        /// Maps an id to its resource text. Any id without a case, such as ApplyToAllAltText, gets
        /// an empty string.
        /// </summary>
        private static string GetText(CommandId commandId) =>
            commandId switch
            {
                CommandId.AddCaption => Resources.AddCaptionCommandText,
                CommandId.EditCaption => Resources.EditCaptionCommandText,
                CommandId.DeleteCaption => Resources.DeleteCaptionCommandText,
                CommandId.ImportCaption => Resources.ImportCaptionCommandText,
                CommandId.ExportCaption => Resources.ExportCaptionCommandText,
                _ => string.Empty
            };

        /// <summary>
        /// The command name is the enum member's own name, for example "DeleteCaption" for
        /// CommandId.DeleteCaption.
        /// </summary>
        private static string GetName(CommandId commandId) => Enum.GetName(typeof(CommandId), commandId);

        private static RoutedUICommand GetCommand(CommandId commandId)
        {
            // If two threads race, the factory may run more than once, but GetOrAdd stores and
            // returns a single command for each id.
            return Commands.GetOrAdd(commandId, _ => new RoutedUICommand(GetText(commandId), GetName(commandId), typeof(AssetLibraryCommands)));
        }
    }
}
