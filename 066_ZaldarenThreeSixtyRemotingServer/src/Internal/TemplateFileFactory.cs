/*
 * Creates template files for remote callers by asking the inner factory for a file and wrapping it
 * in a new TemplateFile on each call. The caller owns that wrapper, and disposing it disposes the
 * inner file.
 */
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TemplateFileFactory : MarshalByRefObject, ThreeSixty.Model.ITemplateFileFactory
    {
        private readonly ThreeSixty.Model.ITemplateFileFactory templateFileFactory;

        public TemplateFileFactory(ThreeSixty.Model.ITemplateFileFactory templateFileFactory)
        {
            this.templateFileFactory = templateFileFactory;
        }

        public ThreeSixty.Model.ITemplateFile Create(string templateId, TemplateAspectRatio aspectRatio)
        {
            return new TemplateFile(templateFileFactory.Create(templateId, aspectRatio));
        }
    }
}
