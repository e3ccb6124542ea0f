using System;
using System.IO;
using System.Reflection;
using Zaldaren;
using Zaldaren.Runtime.InteropServices;

namespace ElbeLia;

/// <summary>
/// Loads assemblies and the native zlib library up front and keeps the native module loaded until
/// this object is disposed.
/// </summary>
public class DllLoader : DisposableBase
{
    /// <summary>
    ///     Managed DLLs managed/used externally that need loading manually to work properly.
    /// </summary>
    private static readonly string[] ManagedAssemblyNames =
    [
        "System.Linq.Parallel",
        "System.Management",
        "System.Globalization",
        "System.Web.HttpUtility",
        "System.Reflection",
        "System.Text.Encoding.CodePages",
        "System.Formats.Nrbf",
        "System.Core",
        "System.IO.MemoryMappedFiles"
    ];
    private readonly IntPtr intPtr;

    public DllLoader()
    {
        // Pre-load the managed assemblies that we need:
        foreach (string managedAssemblyName in ManagedAssemblyNames)
        {
            // Assembly.Load throws if any name can't be resolved, so one missing assembly makes
            // construction fail.
            Assembly.Load(new AssemblyName(managedAssemblyName));
        }
        
        // Load the unmanaged zlib library:
        string myDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
        string zlibPath = Path.Combine(myDir, "zlibwapi.dll");
        // A zero handle means the load failed. The constructor doesn't check it, and FreeLibrary
        // still receives it on dispose.
        intPtr = kernel32.LoadLibrary(zlibPath);
    }

    protected override void DisposeManagedResources()
    {

    }

    protected override void DisposeUnmanagedResources()
    {
        kernel32.FreeLibrary(intPtr);
    }
}
