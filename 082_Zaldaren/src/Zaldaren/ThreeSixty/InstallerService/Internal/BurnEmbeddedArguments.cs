/*
 * Holds the values placed after -burn.embedded in a silent run: a pipe name and a secret, each
 * built from a new GUID for every instance, and the current process id.
 */
using System;
using System.Diagnostics;

namespace Zaldaren.ThreeSixty.InstallerService.Internal
{
    // ReSharper disable once InconsistentNaming
    internal sealed class BurnEmbeddedArguments
    {
        public BurnEmbeddedArguments()
        {
            PipeName = string.Format("InstallerService.{0}", Guid.NewGuid());
            PipeSecret = Guid.NewGuid().ToString();
            ProcessId = Process.GetCurrentProcess().Id;
        }
        
        public string PipeName
        {
            get;
        }

        public string PipeSecret
        {
            get;
        }

        public int ProcessId
        {
            get;
        }
    }
}
