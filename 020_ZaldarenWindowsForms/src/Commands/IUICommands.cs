using System;
using System.Reflection;

namespace Zaldaren.Windows.Forms.Commands
{
    /// <summary>
    /// Interface for a UI service.
    /// </summary>
    public interface IUICommands : IDisposable
    {
        /// <summary>
        /// Occurs when an event changes.
        /// </summary>
        event EventHandler<UICommandEventArgs> EventChanged;

        /// <summary>
        /// Occurs when the command service is performing the before update pass.
        /// </summary>
        event EventHandler<UICommandEventArgs> BeforeUpdateEvents;

        /// <summary>
        /// Occurs when the command service is performing the after update pass.
        /// </summary>
        event EventHandler<UICommandEventArgs> AfterUpdateEvents;

        /// <summary>
        /// Returns any pending event changes
        /// </summary>
        /// <returns>Gets a numeric value indicating if any pending event changed.</returns>
        uint PendingEvents { get; }

        /// <summary>
        /// Loads all commands from the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to load commands from.</param>
        void LoadFromAssembly(Assembly assembly);

        /// <summary>
        /// Performs the initial command load.
        /// </summary>
        void PerformInitialCommandLoad();

        /// <summary>
        /// Creates a new command from an existing one.
        /// </summary>
        /// <param name="command">The command to create the new commands state from.</param>
        /// <returns>A new command with its state initialized from the specified command.</returns>
        ICommand CreateFrom(ICommand command);

        /// <summary>
        /// Gets the specified command.
        /// </summary>
        /// <param name="name">The name of the command to retrieve.</param>
        /// <returns>The <see cref="ICommand"/> with the specified name or <em>null</em> if <paramref name="name"/> is invalid.</returns>
        ICommand GetCommand(string name);

        /// <summary>
        /// Gets the specified command.
        /// </summary>
        /// <typeparam name="T">A type that implements <see cref="ICommand"/>.</typeparam>
        /// <returns>The <see cref="ICommand"/> of the specified type.</returns>
        T GetCommand<T>();

        /// <summary>
        /// Gets all commands.
        /// </summary>
        /// <returns>An array of all commands.</returns>
        ICommand[] ToArray();

        /// <summary>
        /// Performs an extra pass over the event state.
        /// </summary>
        void DoEvents();

        /// <summary>
        /// Notifies the command service that the specified event has been changed.
        /// </summary>
        /// <param name="events">The event that was changed.</param>
        void NotifyEventChanged(uint events);

        /// <summary>
        /// Suspends event piping.
        /// </summary>
        void SuspendEvents();

        /// <summary>
        /// Resumes events.
        /// </summary>
        void ResumeEvents();
    }
}
