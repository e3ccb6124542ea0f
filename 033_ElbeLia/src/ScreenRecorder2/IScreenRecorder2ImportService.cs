/*
 * Contract for importing a completed recording, tied to a host session Guid, which yields an
 * import decision. It also inserts an existing video asset asynchronously.
 */
namespace ElbeLia.ScreenRecorder2;

using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Zaldaren.Animations;
using Zaldaren.Design;
using Zaldaren.ScreenRecorder.Model;
using Zaldaren.Translation;
using Microsoft.Extensions.Logging;

internal interface IScreenRecorder2ImportService
{
    Task<ScreenRecorder2ImportDecision> ImportAsync(RecordingCompletedArgs args, Guid hostSessionId);

    Task InsertExistingAsync(IVideoAsset asset);
}
