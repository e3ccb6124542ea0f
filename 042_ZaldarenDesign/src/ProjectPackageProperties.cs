using System.Drawing;

namespace Zaldaren.Design
{
    /// <summary>
    /// The package properties of a project file that the model reads: the file version it was
    /// written with and its stored thumbnail.
    /// </summary>
    public sealed class ProjectPackageProperties
    {
        public string Version { get; set; }

        public Image Thumbnail { get; set; }

        /// <summary>When the package was first created, as its properties say; null when they don't.</summary>
        public System.DateTime? Created { get; set; }

        /// <summary>The version the file was written with, as it was when the file was opened.</summary>
        public string OpenedVersion { get; set; } = string.Empty;
    }
}
