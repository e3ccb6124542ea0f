/*
 * Wraps an inner template file for remote callers. Path is read from the inner file on each
 * access, and disposing the wrapper disposes the inner file, so the wrapper owns it.
 */
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TemplateFile : DisposableMarshalByRefObject, ThreeSixty.Model.ITemplateFile
    {
        private readonly ThreeSixty.Model.ITemplateFile templateFile;

        public string Path => templateFile.Path;

        public TemplateFile(ThreeSixty.Model.ITemplateFile templateFile)
        {
            this.templateFile = templateFile;
        }

        protected override void DisposeManagedResources()
        {
            templateFile.Dispose();
        }

        protected override void DisposeUnmanagedResources()
        {

        }
    }
}
