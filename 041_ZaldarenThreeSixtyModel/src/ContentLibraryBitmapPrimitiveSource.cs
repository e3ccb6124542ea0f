/*
 * Bundles a provider name, five free-form render parameters and a bitmap stream, and owns that
 * stream: disposing the object disposes the stream.
 */
using System;
using System.IO;

namespace Zaldaren.ThreeSixty.Model
{
    public class ContentLibraryBitmapPrimitiveSource : IDisposable
    {
        public string ProviderName { get; set; }

        public string RenderParam1 { get; set; }

        public string RenderParam2 { get; set; }

        public string RenderParam3 { get; set; }

        public string RenderParam4 { get; set; }

        public string RenderParam5 { get; set; }

        public Stream Stream { get; set; }

        public void Dispose()
        {
            Stream?.Dispose();
            // Clearing the reference makes a second Dispose do nothing.
            Stream = null;
        }
    }
}
