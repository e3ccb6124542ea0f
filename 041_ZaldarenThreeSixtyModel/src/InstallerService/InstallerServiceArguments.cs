/*
 * Each new instance gets a pipe name and a secret built from two separate new GUIDs, plus the
 * current process id. Endpoints supplies one fixed named-pipe address on localhost.
 */
using System;

namespace Zaldaren.ThreeSixty.Model.InstallerService;

public sealed class BurnEmbeddedArguments
{
    public string PipeName { get; }

    public string PipeSecret { get; }

    public int ProcessId { get; }

    public BurnEmbeddedArguments()
    {
        PipeName = $"InstallerService.{Guid.NewGuid()}";
        PipeSecret = Guid.NewGuid().ToString();
        ProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
    }
}

public static class Endpoints
{
    public static readonly Uri Bootstrapper =
        new Uri("net.pipe://localhost/54A838B114604BF8801948612E9E804D/3D48CAF2BE704B33A43D2D6A0A4910C4");
}
