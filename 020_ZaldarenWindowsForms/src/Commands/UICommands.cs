using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zaldaren.Windows.Forms.Commands
{
    /// <summary>
    /// The program's command set: every command class of the loaded assemblies, once, by its
    /// <see cref="CommandAttribute"/> name and by its type. Event codes notified between two
    /// <see cref="DoEvents"/> passes are gathered, and a pass updates each UI command whose
    /// <see cref="UICommandBase.UpdateEvents"/> share a bit with them.
    /// </summary>
    public sealed class UICommands : IUICommands
    {
        private readonly Dictionary<string, ICommand> commandsByName = new(StringComparer.Ordinal);
        private readonly Dictionary<Type, ICommand> commandsByType = new();
        private readonly HashSet<Assembly> loadedAssemblies = new();
        private uint pendingEvents;
        private int suspendCount;

        public event EventHandler<UICommandEventArgs> EventChanged;

        public event EventHandler<UICommandEventArgs> BeforeUpdateEvents;

        public event EventHandler<UICommandEventArgs> AfterUpdateEvents;

        public uint PendingEvents => pendingEvents;

        /// <summary>
        /// Creates one of each concrete command class that has a constructor without parameters
        /// (public or not); a command of a name already loaded takes that name over, unless the
        /// command holding it derives from the new one or is named by its own attribute where the
        /// new one is only named after its class. An assembly is loaded once: a later call for it
        /// changes nothing.
        /// </summary>
        public void LoadFromAssembly(Assembly assembly)
        {
            if (!loadedAssemblies.Add(assembly))
                return;

            foreach (Type type in GetLoadableTypes(assembly))
            {
                if (!IsCommandClass(type))
                    continue;

                ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (constructor == null)
                    continue;

                var command = (ICommand)constructor.Invoke(null);
                string name = CommandAttribute.GetName(type);
                // A subclass of the same name, or a command that names itself (the program's own
                // version of a design command), keeps the name whichever of the two the assembly
                // lists first.
                if (!commandsByName.TryGetValue(name, out ICommand holder)
                    || !holder.GetType().IsSubclassOf(type) && !(IsNamedByAttribute(holder.GetType()) && !IsNamedByAttribute(type)))
                    commandsByName[name] = command;
                commandsByType[type] = command;
            }
        }

        private static bool IsNamedByAttribute(Type type) => type.IsDefined(typeof(CommandAttribute), false);

        /// <summary>
        /// The assembly's types; where some of them can't be loaded (the library's WPF views where
        /// WPF is missing), the others.
        /// </summary>
        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null);
            }
        }

        /// <summary>A concrete command class; not one whose bases or interfaces can't be loaded.</summary>
        private static bool IsCommandClass(Type type)
        {
            try
            {
                return !type.IsAbstract && !type.ContainsGenericParameters && typeof(CommandBase).IsAssignableFrom(type);
            }
            catch (Exception exception) when (exception is TypeLoadException || exception is System.IO.IOException)
            {
                return false;
            }
        }

        /// <summary>Loads the toolkit's own commands.</summary>
        public void PerformInitialCommandLoad()
        {
            LoadFromAssembly(typeof(UICommands).Assembly);
        }

        /// <summary>A new command of the same class, with the given command's context, brought up to date.</summary>
        public ICommand CreateFrom(ICommand command)
        {
            var created = (ICommand)Activator.CreateInstance(command.GetType(), true);
            created.Context = command.Context;
            created.Update();
            return created;
        }

        public ICommand GetCommand(string name)
        {
            return name != null && commandsByName.TryGetValue(name, out ICommand command) ? command : null;
        }

        /// <summary>
        /// The command of class T; for an abstract T (the design part's base of the program's own
        /// command), the one loaded command that derives from it.
        /// </summary>
        public T GetCommand<T>()
        {
            if (commandsByType.TryGetValue(typeof(T), out ICommand command))
                return (T)command;

            if (!typeof(T).IsAbstract)
                return default;

            T[] derived = commandsByType.Values.OfType<T>().Take(2).ToArray();
            return derived.Length == 1 ? derived[0] : default;
        }

        public ICommand[] ToArray()
        {
            return commandsByType.Values.ToArray();
        }

        /// <summary>
        /// Updates the commands that wait for any of the events gathered since the last pass; does
        /// nothing while suspended or when nothing is pending.
        /// </summary>
        public void DoEvents()
        {
            if (suspendCount > 0 || pendingEvents == 0)
                return;

            uint events = pendingEvents;
            pendingEvents = 0;
            var args = new UICommandEventArgs(events);
            BeforeUpdateEvents?.Invoke(this, args);
            foreach (UICommandBase command in commandsByType.Values.OfType<UICommandBase>().Where(command => (command.UpdateEvents & events) != 0).ToArray())
            {
                command.Update();
            }

            AfterUpdateEvents?.Invoke(this, args);
        }

        /// <summary>Gathers the events for the next pass and tells the listeners at once.</summary>
        public void NotifyEventChanged(uint events)
        {
            pendingEvents |= events;
            EventChanged?.Invoke(this, new UICommandEventArgs(events));
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new UICommandMessages.EventChanged(events));
        }

        public void SuspendEvents()
        {
            suspendCount++;
        }

        /// <summary>The last resume runs the pass that the suspension held back.</summary>
        public void ResumeEvents()
        {
            if (suspendCount > 0 && --suspendCount == 0)
                DoEvents();
        }

        public void Dispose()
        {
            foreach (ICommand command in commandsByType.Values)
            {
                (command as IDisposable)?.Dispose();
            }

            commandsByName.Clear();
            commandsByType.Clear();
            loadedAssemblies.Clear();
        }
    }
}
