/*
 * Carries the requested embedded HTML value to handlers, which may report a path back through
 * EmbedHtmlPath; that path starts empty.
 */
using System;

namespace Zaldaren.Windows.Forms
{
    public sealed class RequestEmbeddedHtmlFileEventArgs : EventArgs
    {
        public RequestEmbeddedHtmlFileEventArgs(string embedHtml)
        {
            EmbedHtml = embedHtml;
            EmbedHtmlPath = string.Empty;
        }

        public string EmbedHtml { get; }

        public string EmbedHtmlPath { get; set; }
    }
}
