/*
 * Extracts a template for one aspect ratio to a temporary file. It finds the template's meta by
 * id, loads its package asset from persistence, and opens it as a password-protected container. It
 * then copies the entry named for the aspect ratio into a new temp file. The resulting
 * TemplateFile holds that path and the file system.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class TemplateFileFactory : ITemplateFileFactory
    {
        private readonly ITemplateLibrary templateLibrary;
        private readonly IPackageAssetFactory<ITemplateMeta> packageAssetFactory;
        private readonly IPersistence persistence;
        private readonly IStreamContainerFactory streamContainerFactory;
        private readonly IFileSystem fileSystem;
        
        internal const string TemplatePassword = "TEMPLATE_PASSWORD_PLACEHOLDER";
        internal const string FourThreePackageFileName = "four_three";
        internal const string SixteenNinePackageFileName = "sixteen_nine";

        public TemplateFileFactory(ITemplateLibrary templateLibrary, IPackageAssetFactory<ITemplateMeta> packageAssetFactory, IPersistence persistence, IStreamContainerFactory streamContainerFactory, IFileSystem fileSystem)
        {
            this.templateLibrary = templateLibrary;
            this.packageAssetFactory = packageAssetFactory;
            this.persistence = persistence;
            this.streamContainerFactory = streamContainerFactory;
            this.fileSystem = fileSystem;
        }

        public ITemplateFile Create(string templateId, TemplateAspectRatio aspectRatio)
        {
            if (aspectRatio == TemplateAspectRatio.Unknown)
            {
                throw new ArgumentException(@"aspectRatio");
            }

            // Every ratio other than FourThree, once Unknown is rejected above, selects the
            // sixteen_nine entry.
            string packageFileName = aspectRatio == TemplateAspectRatio.FourThree ? FourThreePackageFileName : SixteenNinePackageFileName;

            // First throws InvalidOperationException if no meta has the id, compared ignoring
            // case. The container is disposed when this method returns.
            using (IReadableStreamContainer s = streamContainerFactory.Open(persistence.OpenStream(packageAssetFactory.LoadPackage(templateLibrary.Metas.First(meta =>
                {
                    return meta.Id.Equals(templateId, StringComparison.OrdinalIgnoreCase);
                }))), TemplatePassword))
            {
                // A missing entry for the chosen ratio also makes First throw.
                using (Stream sl = s.Entries.First(entry => entry.Name.Equals(packageFileName, StringComparison.OrdinalIgnoreCase)).Open())
                {
                    // GetTempFileName creates an empty file, and FileMode.Create overwrites it.
                    string templatePath = Path.GetTempFileName();

                    using (Stream dest = fileSystem.FileOpen(templatePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        // The destination is closed before returning, so the file is complete when
                        // TemplateFile receives its path.
                        sl.CopyTo(dest);
                    }

                    return new TemplateFile(templatePath, fileSystem);
                }
            }
        }
    }
}
