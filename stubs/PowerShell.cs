// Stand-in for Windows PowerShell's hosting API (System.Management.Automation), which no registry
// serves for .NET Framework: there is no PowerShell host here. A pipeline is built as the caller
// asks, and running it fails as for a command that is not installed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Management.Automation
{
    public sealed class PowerShell : IDisposable
    {
        private readonly List<string> commands = new List<string>();

        private PowerShell()
        {
        }

        public static PowerShell Create() => new PowerShell();

        public PowerShell AddCommand(string cmdlet)
        {
            commands.Add(cmdlet);
            return this;
        }

        public PowerShell AddParameter(string parameterName) => this;

        public PowerShell AddParameter(string parameterName, object value) => this;

        public Collection<PSObject> Invoke() =>
            throw new CommandNotFoundException($"The term '{(commands.Count > 0 ? commands[0] : string.Empty)}' is not recognized: no PowerShell host is installed.");

        public void Dispose()
        {
        }
    }

    public sealed class PSObject
    {
    }

    public sealed class CommandNotFoundException : Exception
    {
        public CommandNotFoundException(string message)
            : base(message)
        {
        }
    }
}
