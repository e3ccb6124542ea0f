/*
 * Chromium request handler for the AI writer browser. It blocks navigation started by clicking a
 * link and passes all other navigation to the base telemetry handler.
 */
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using CefSharp;

namespace ElbeLia.Ai.Writer.View
{
    internal sealed class AiWriterRequestHandler : ChromiumRendererTelemetryHandler
    {
        internal AiWriterRequestHandler()
            : base(nameof(AiWriterRequestHandler), null)
        {
        }

        protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            switch (request.TransitionType)
            {
                case TransitionType.LinkClicked:
                    // In CefSharp, returning true from OnBeforeBrowse cancels the navigation, so
                    // clicked links never load in this view.
                    return true;
            }
            return base.OnBeforeBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect);
        }


    }
}
