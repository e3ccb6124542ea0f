using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zaldaren.Design.UI;
using Zaldaren.Model.Player;
using Zaldaren.Windows.Forms.EmbeddedBrowser;

namespace Zaldaren.Design.PreviewModel
{
    /// <summary>
    /// One preview run in the preview's browser: loads the built preview's preview-frame.html, passes
    /// the preview's calls to the page's <c>previewFrame</c> functions and raises the page's
    /// notifications, which the page sends through the <c>previewHost</c> object bound here. The device
    /// is set on the page once it has loaded, and again whenever it changes.
    /// </summary>
    internal sealed class PreviewFrame : IPreviewFrame
    {
        private const string Functions = "previewFrame.";
        private readonly IJavaScriptHost host;
        private readonly IResponsivePreview responsivePreview;
        private readonly Subject<Tuple<string, string>> notification = new Subject<Tuple<string, string>>();
        private readonly IDisposable pageLoaded;
        private ResponsivePreviewDevice device;

        public PreviewFrame(IJavaScriptHost host, ResponsivePreviewDevice device, IResponsivePreview responsivePreview)
        {
            this.host = host;
            this.device = device;
            this.responsivePreview = responsivePreview;
            host.RegisterJsObject("previewHost", new Bridge(notification));
            pageLoaded = host.PageLoaded.Where(loaded => loaded).Subscribe(_ => SetDevice(this.device));
            (host as IWebBrowserControl)?.Load(new Uri(responsivePreview.Address).ToString());
        }

        public IObservable<Tuple<string, string>> Notification => notification;

        public void SetDevice(ResponsivePreviewDevice device)
        {
            this.device = device;
            var size = responsivePreview.ScreenSize;
            host.ExecuteFunction(Functions + "setDevice", device.ToString(), size.Width, size.Height, responsivePreview.SizeToFit);
        }

        public Task<string> GetVariableAsync(string name) => host.EvaluateFunctionAsync<string>(Functions + "getVariable", name);

        public void SetVariable(string name, string value) => host.ExecuteFunction(Functions + "setVariable", name, value);

        public void GoTo(string absolutePath) => host.ExecuteFunction(Functions + "goTo", absolutePath);

        public void ResetPlayer(string absolutePath) => host.ExecuteFunction(Functions + "resetPlayer", absolutePath);

        public void ResetSlide(string absolutePath) => host.ExecuteFunction(Functions + "resetSlide", absolutePath);

        public void ReloadPlayer() => host.ExecuteFunction(Functions + "reloadPlayer");

        public void SetPlaybackOptions(ResponsivePlayerOrientation viewPhonePlayerOrientation, ResponsivePlayerOrientation viewTabletPlayerOrientation)
        {
            host.ExecuteFunction(Functions + "setPlaybackOptions", viewPhonePlayerOrientation.ToString(), viewTabletPlayerOrientation.ToString());
        }

        public void SetTrigger(string id, string code, string descriptorJson) => host.ExecuteFunction(Functions + "setTrigger", id, code, descriptorJson);

        /// <summary>The page answers the ids as a JSON array.</summary>
        public async Task<List<string>> GetVisibleLayerIds()
        {
            var json = await host.EvaluateFunctionAsync<string>(Functions + "getVisibleLayerIds");
            return string.IsNullOrEmpty(json) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(json);
        }

        public void Dispose()
        {
            pageLoaded.Dispose();
            notification.OnCompleted();
            notification.Dispose();
        }

        /// <summary>The object the page calls: <c>previewHost.notify(name, parametersJson)</c>.</summary>
        public sealed class Bridge
        {
            private readonly Subject<Tuple<string, string>> notification;

            internal Bridge(Subject<Tuple<string, string>> notification) => this.notification = notification;

            public void Notify(string name, string parameters) => notification.OnNext(Tuple.Create(name, parameters));
        }
    }
}
