/*
 * Adapts the WiX bootstrapper Command to the IBootstrapperCommand interface so other code can
 * depend on the interface instead of the engine type. Each property and method reads straight
 * through to the wrapped command on every call, with no caching.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application
{
    [ExcludeFromCodeCoverage]
    internal sealed class BootstrapperCommandWrapper : IBootstrapperCommand
    {
        /// <summary>
        /// Set only by the constructor and never reassigned, so every member reads the same
        /// command.
        /// </summary>
        private Command command;

        public Display Display
        {
            get { return command.Display; }
        }

        public LaunchAction Action
        {
            get { return command.Action; }
        }

        public RelationType Relation
        {
            get { return command.Relation; }
        }

        public BootstrapperCommandWrapper(Command command)
        {
            this.command = command;
        }

        public string[] GetCommandLineArgs()
        {
            return command.GetCommandLineArgs();
        }
    }
}
