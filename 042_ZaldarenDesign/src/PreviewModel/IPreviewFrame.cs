/*
 * Frame that hosts a preview player and is driven by calls: set the device, variables, playback
 * orientation and triggers, go to or reset by absolute path, reload, and read variables and
 * visible layer ids asynchronously. Notification emits pairs of strings, and because the frame is
 * IDisposable, its owner disposes it.
 */
using Zaldaren.Design.UI;
using System;
using System.Collections.Generic;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.PreviewModel
{
    public interface IPreviewFrame : IDisposable
    {
        IObservable<Tuple<string, string>> Notification { get; }

        void SetDevice(ResponsivePreviewDevice device);
        System.Threading.Tasks.Task<string> GetVariableAsync(string name);
        void SetVariable(string name, string value);
        void GoTo(string absolutePath);
        void ResetPlayer(string absolutePath);
        void ResetSlide(string absolutePath);
        void ReloadPlayer();
        void SetPlaybackOptions(ResponsivePlayerOrientation viewPhonePlayerOrientation, ResponsivePlayerOrientation viewTabletPlayerOrientation);
        void SetTrigger(string id, string code, string descriptorJson);
        System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetVisibleLayerIds();
    }
}
