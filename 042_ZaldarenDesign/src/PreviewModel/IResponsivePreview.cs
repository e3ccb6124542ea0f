/*
 * Responsive preview that a caller starts with BeginPreview, giving a content provider, project
 * and JavaScript host, and stops with EndPreview. While it runs, it takes variable, navigation,
 * reset, reload, playback and trigger calls, and it raises events when the device or slide id
 * changes, when the preview starts or stops, and when a notification arrives.
 */
using Zaldaren.Design.UI;
using Zaldaren.Player;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.PreviewModel
{
    public interface IResponsivePreview
    {
        event EventHandler DeviceChanged;
        event EventHandler PreviewStopped;
        event EventHandler PreviewStarted;
        event EventHandler AbsoluteSlideIdChanged;
        event EventHandler<EventArgs<PreviewNotification>> NotificationReceived;

        ResponsivePreviewDevice Device { get; set; }
        string Address { get; }
        Size ScreenSize { get; }
        bool SizeToFit { get; }
        string AbsoluteSlideId { get; }

        void BeginPreview(IPlayerContentProvider newPlayerContentProvider, IProject newProject, IJavaScriptHost javaScriptHost);
        void EndPreview();
        Task<string> GetVariableAsync(string name);
        void SetVariable(string name, string value);
        void GoTo(string path);
        void ResetPlayer(string path);
        /// <summary>
        /// Here a reset by path is ResetStep, where IPreviewFrame calls it ResetSlide.
        /// </summary>
        void ResetStep(string path);
        void ReloadPlayer();
        void SetPlaybackOptions(ResponsivePlayerOrientation viewPhonePlayerOrientation, ResponsivePlayerOrientation viewTabletPlayerOrientation);
        void SetTrigger(string id, string code, string descriptorJson);
        Task<List<string>> GetVisibleLayerIds();
    }
}
