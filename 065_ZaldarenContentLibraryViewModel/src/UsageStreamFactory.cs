/*
 * Keeps usage data as text in one named workspace file setting and exposes it as streams, copying
 * the text into a UTF-8 memory stream on read and back into the setting on save.
 */
using System;
using System.IO;
using Zaldaren.Model;
using System.Text;

namespace Zaldaren.ContentLibrary.ViewModel
{
    public abstract class UsageStreamFactory : IUsageStreamFactory
    {
        private static readonly Encoding Encoding = Encoding.UTF8;

        private const int BufferSize = 1024;

        private readonly IWorkspace workspace;
        private readonly string settingName;

        public bool Exists
        {
            // An empty string counts as absent, which is why Delete writes one.
            get { return !string.IsNullOrEmpty(workspace.GetFileSetting(settingName, string.Empty)); }
        }

        protected UsageStreamFactory(IWorkspace workspace, string settingName)
        {
            this.workspace = workspace;
            this.settingName = settingName;
        }

        public Stream Open()
        {
            // Callers must check Exists first; with no stored text this throws.
            if (!Exists) throw new InvalidOperationException();

            var memoryStream = new MemoryStream();
            using ( var writer = new StreamWriter(memoryStream, Encoding, BufferSize, true))
            {
                writer.Write(workspace.GetFileSetting(settingName, string.Empty));
                writer.Flush();
            }

            // The writer leaves the stream open and may write a UTF-8 byte-order mark, which
            // Save's reader detects and skips. Rewinding lets the caller read from the start.
            memoryStream.Position = 0;
            return memoryStream;
        }

        public void Save(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding, true, BufferSize, true))
            {
                workspace.SetFileSetting(settingName, reader.ReadToEnd());
            }
        }

        public void Delete()
        {
            workspace.SetFileSetting(settingName, string.Empty);
        }
    }
}
