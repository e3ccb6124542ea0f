using System;
using System.IO;
using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Starts the capture adapter program (Zaldaren.Capture.Adapter.App.exe, beside the program) for one
/// kind of capture work and returns the stream that reaches it.
/// </summary>
public static class CaptureStream
{
    public const string AdapterFileName = "Zaldaren.Capture.Adapter.App.exe";

    public static Stream Create(ConnectionType type) =>
        Connection.NewStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AdapterFileName), new ConnectionArguments(type));
}
