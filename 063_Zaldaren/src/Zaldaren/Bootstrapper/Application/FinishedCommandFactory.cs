/*
 * Holds the logger, model, launcher and dispatcher shared by every finish command. Create builds a
 * new FinishedCommand bound to the given launch action.
 */
using System.Windows.Input;
using Zaldaren.Bootstrapper.Application.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    internal sealed class FinishedCommandFactory : IFinishedCommandFactory
    {
        private readonly ILogger logger;
        private readonly IModel model;
        private readonly IProcessLauncher processLauncher;
        private readonly IDispatcher dispatcher;

        public FinishedCommandFactory(
            ILogger logger,
            IModel model,
            IProcessLauncher processLauncher,
            IDispatcher dispatcher)
        {
            this.logger = logger;
            this.model = model;
            this.processLauncher = processLauncher;
            this.dispatcher = dispatcher;
        }


        /// <summary>
        /// Returns a fresh command on each call, so commands created for different actions do not
        /// share state.
        /// </summary>
        public ICommand Create(LaunchAction actionTaken)
        {
            return new FinishedCommand(logger, model, processLauncher, actionTaken, dispatcher);
        }
    }
}
