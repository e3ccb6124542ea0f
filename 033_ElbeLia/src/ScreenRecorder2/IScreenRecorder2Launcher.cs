/*
 * Declares two contracts of the same shape. Each exposes a single asynchronous LaunchAsync
 * operation with no arguments and no result beyond completion.
 */
namespace ElbeLia.ScreenRecorder2;

using System.IO.Pipes;
using System.Security.Principal;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.ScreenRecorder;
using Zaldaren.ScreenRecorder.Model;
using Microsoft.Extensions.Logging;

internal interface IScreenRecorder2LaunchAction
{
    Task LaunchAsync();
}

internal interface IScreenRecorder2Launcher
{
    Task LaunchAsync();
}
